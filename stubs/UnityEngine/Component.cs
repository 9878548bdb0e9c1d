// Stand-in for Unity's UnityEngine.Component and Behaviour (no Unity on this machine): the parts attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        // A component made with "new" (as the game does for data holders) is detached: it has no GameObject.
        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }

        public override string name
        {
            get { return m_GameObject == null ? base.name : m_GameObject.name; }
            set { if (m_GameObject == null) base.name = value; else m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject == null ? "Untagged" : m_GameObject.tag; }
        }

        public T GetComponent<T>() where T : Component
        {
            return m_GameObject == null ? null : m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return m_GameObject == null ? null : m_GameObject.GetComponentInChildren<T>();
        }

        public void SendMessage(string methodName)
        {
            m_GameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            m_GameObject.SendMessage(methodName, value);
        }

        // Legacy (Unity 4) shortcut properties.
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        // Instantiate: copy this engine component's state from the original (MonoBehaviours are copied by fields).
        internal virtual void CopyFrom(Component original)
        {
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour b) Engine.Sync(b);
            }
        }

        internal override void CopyFrom(Component original)
        {
            m_Enabled = ((Behaviour)original).m_Enabled;
        }
    }
}
