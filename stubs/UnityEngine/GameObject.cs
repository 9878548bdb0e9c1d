// Stand-in for Unity's UnityEngine.GameObject (no Unity on this machine): components, active state, tags, layers, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_IsAssetRoot;   // Host.NewPrefab: this hierarchy is an asset, not part of the scene
        internal bool m_InScene = true; // its root is not an asset root (kept up to date by Transform.SetParent)
        bool m_ActiveSelf = true;
        readonly Transform m_Transform;

        /// <summary>
        /// Any string can be stored here and matched later by FindWithTag, with no check; Unity
        /// throws when the tag set is not defined in its tag list.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for others.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.AddObject(this);
        }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf) return false;
                Transform p = m_Transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        // In the scene: not destroyed and not under an asset root (a prefab made with Host.NewPrefab).
        internal bool InScene
        {
            get { return !m_Destroyed && m_InScene; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.Refresh(this);
        }

        internal void SetActiveNoLifecycle(bool value)
        {
            m_ActiveSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is ParticleSystem && GetComponent<Renderer>() == null)
                Attach(new ParticleSystemRenderer());
            Engine.Added(c);
            return c;
        }

        // Puts a component on this object without running any lifecycle (used by AddComponent and Instantiate).
        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour b) Engine.AddBehaviour(b);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            var result = new List<T>();
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed) result.Add(t);
            return result.ToArray();
        }

        // Depth first over this object and its children, components on active objects only (as Unity 4).
        public T GetComponentInChildren<T>() where T : Component
        {
            if (activeInHierarchy)
            {
                T c = GetComponent<T>();
                if (c != null) return c;
            }
            foreach (Transform child in m_Transform)
            {
                T c = child.gameObject.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Messages.Send(this, methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Messages.Send(this, methodName, value, true, options);
        }

        // "name" or a path "a/b/c" (a leading "/" anchors at a root); active scene objects only.
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.Objects())
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy || !go.InScene) continue;
                Transform t = go.m_Transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && rooted && t.parent != null) match = false;
                if (match) return go;
            }
            return null;
        }

        /// <summary>
        /// A tag that no active scene object carries simply gives null here; Unity throws when the
        /// tag is not defined in its tag list and gives null only for a defined tag that no active
        /// object has.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.Objects())
                if (go.tag == tag && go.activeInHierarchy && go.InScene) return go;
            return null;
        }
    }
}
