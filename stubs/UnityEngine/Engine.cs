// Stand-in for Unity's engine loop (no Unity on this machine): scene objects, lifecycle, frames, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static bool s_Loading;
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
        static readonly List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();

        sealed class InvokeCall
        {
            public MonoBehaviour target;
            public string method;
            public float time;
        }

        static GameObject[] s_SceneObjects;   // cache for Objects(), null when out of date

        internal static void AddObject(GameObject go)
        {
            s_Objects.Add(go);
            s_SceneObjects = null;
        }

        // Live scene objects (not assets) in creation order. Callers only read it: it is kept until the scene changes.
        internal static GameObject[] Objects()
        {
            if (s_SceneObjects == null) s_SceneObjects = s_Objects.FindAll(o => o.InScene).ToArray();
            return s_SceneObjects;
        }

        // After a parent change: the hierarchy is in the scene unless its root is an asset root.
        internal static void UpdateSceneMembership(GameObject go)
        {
            bool inScene = !go.transform.root.gameObject.m_IsAssetRoot;
            if (go.m_InScene == inScene) return;
            foreach (GameObject g in Hierarchy(go)) g.m_InScene = inScene;
            s_SceneObjects = null;
        }

        internal static void AddBehaviour(MonoBehaviour b)
        {
            // Only Update, LateUpdate and OnGUI are looked up, so FixedUpdate is never called in
            // this stub. Unity calls it on its fixed time step.
            b.m_Update = Messages.Delegate(b, "Update");
            b.m_LateUpdate = Messages.Delegate(b, "LateUpdate");
            b.m_OnGUI = Messages.Delegate(b, "OnGUI");
            s_Behaviours.Add(b);
        }

        /// <summary>
        /// Every object and component is marked destroyed without any OnDisable or OnDestroy calls.
        /// Unity calls both on the objects that go away with a scene.
        /// </summary>
        internal static void Clear()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_SceneObjects = null;
            s_Loading = false;
        }

        // Like Unity's console: "SomeException: message" and the stack, less the frames of the stand-in's dispatch.
        internal static void LogException(Exception e)
        {
            Host.ErrorCount++;
            if (Host.Log == null) return;
            var lines = new List<string> { e.GetType().Name + ": " + e.Message };
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
                if (line.Trim().Length > 0 && !IsDispatchFrame(line.TrimStart())) lines.Add(line.TrimEnd('\r'));
            Host.Log.WriteLine(string.Join("\n", lines));
        }

        static bool IsDispatchFrame(string frame)
        {
            return frame.StartsWith("at System.Reflection.") || frame.StartsWith("at UnityEngine.Messages.") || frame.StartsWith("at UnityEngine.Engine.");
        }

        // ---- lifecycle ----

        // A component was just added (AddComponent): its lifecycle starts at once if the object is active in the scene.
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b) Sync(b);
            else if (c is ParticleSystem p && !s_Loading && c.m_GameObject.InScene && c.m_GameObject.activeInHierarchy) p.PlayOnAwake();
        }

        // Brings one behaviour in line with its object's state: Awake once when first active in the scene,
        // OnEnable / OnDisable when it becomes live (enabled and active) or stops being so.
        internal static void Sync(MonoBehaviour b)
        {
            if (s_Loading || b.m_Destroyed || b.m_GameObject == null) return;
            GameObject go = b.m_GameObject;
            bool active = go.InScene && go.activeInHierarchy;
            if (!active) StopCoroutines(b);
            if (active && !b.m_Awoken)
            {
                b.m_Awoken = true;
                Messages.CallLifecycle(b, "Awake");
                if (b.m_Destroyed) return;
                active = go.InScene && go.activeInHierarchy;
            }
            bool live = active && b.enabled;
            if (live && !b.m_Live)
            {
                b.m_Live = true;
                if (!b.m_Started && !s_PendingStart.Exists(x => ReferenceEquals(x, b))) s_PendingStart.Add(b);
                Messages.CallLifecycle(b, "OnEnable");
            }
            else if (!live && b.m_Live)
            {
                b.m_Live = false;
                Messages.CallLifecycle(b, "OnDisable");
            }
        }

        // After an object's active state or parent changed: each object of its hierarchy, parent first.
        internal static void Refresh(GameObject root)
        {
            if (s_Loading || root == null) return;
            foreach (GameObject go in Hierarchy(root))
            {
                if (go.m_Destroyed) continue;
                bool active = go.InScene && go.activeInHierarchy;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour b) Sync(b);
                    else if (c is AudioSource a && !active) a.Stop();
                    else if (c is ParticleSystem p && active) p.PlayOnAwake();
                }
            }
        }

        internal static List<GameObject> Hierarchy(GameObject root)
        {
            var list = new List<GameObject>();
            var stack = new Stack<Transform>();
            stack.Push(root.transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                list.Add(t.gameObject);
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
            return list;
        }

        internal static void AwakeLoaded(GameObject go, HashSet<GameObject> done)
        {
            if (!done.Add(go)) return;
            Transform p = go.transform.parent;
            if (p != null) AwakeLoaded(p.gameObject, done);
            if (go.m_Destroyed) return;
            bool active = go.InScene && go.activeInHierarchy;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour b) Sync(b);
                else if (c is ParticleSystem ps && active) ps.PlayOnAwake();
            }
        }

        // ---- the frame ----

        internal static void Frame(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            Input.BeginFrame();

            RunPendingStarts();
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_Live && b.m_Started && !b.m_Destroyed && b.m_Update != null) b.m_Update();
            ResumeCoroutines(false);
            RunInvokes();
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_Live && b.m_Started && !b.m_Destroyed && b.m_LateUpdate != null) b.m_LateUpdate();
            // OnGUI runs once per frame here. Unity can call it several times per frame, once for
            // each GUI event, such as layout, repaint and input.
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_Live && b.m_Started && !b.m_Destroyed && b.m_OnGUI != null) b.m_OnGUI();
            ResumeCoroutines(true);
            ProcessDestroys();

            Input.EndFrame();
        }

        static void RunPendingStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in s_PendingStart.ToArray())
                {
                    if (b.m_Destroyed) { RemoveRef(s_PendingStart, b); continue; }
                    if (!b.m_Live) continue;   // Start waits until it is enabled and active
                    RemoveRef(s_PendingStart, b);
                    b.m_Started = true;
                    Messages.CallLifecycle(b, "Start");
                    any = true;
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            owner.m_Coroutines.Add(co);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine co in b.m_Coroutines) co.m_Done = true;
            b.m_Coroutines.Clear();
        }

        // Runs a coroutine to its next yield and notes what it waits for.
        static void Step(Coroutine co)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = co.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    more = false;
                }
                if (co.m_Done) return;   // stopped from inside (object deactivated or destroyed)
                if (!more)
                {
                    Finish(co);
                    return;
                }
                object y = co.m_Routine.Current;
                co.m_YieldFrame = Time.frameCount;
                co.m_WaitUntil = 0f;
                co.m_EndOfFrame = false;
                co.m_WaitFor = null;
                co.m_WaitWWW = null;
                if (y is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
                else if (y is WaitForEndOfFrame) co.m_EndOfFrame = true;
                else if (y is WWW www) co.m_WaitWWW = www;
                else if (y is Coroutine nested)
                {
                    if (nested.m_Done) continue;   // already over: go on at once
                    co.m_WaitFor = nested;
                }
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
            // Coroutines waiting for this one go on at once, as Unity's.
            foreach (Coroutine waiter in s_Coroutines.ToArray())
                if (!waiter.m_Done && waiter.m_WaitFor == co) { waiter.m_WaitFor = null; Step(waiter); }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_EndOfFrame != endOfFrame || co.m_WaitFor != null) continue;
                if (!endOfFrame && co.m_YieldFrame >= Time.frameCount) continue;
                if (co.m_WaitUntil > Time.time) continue;
                if (co.m_WaitWWW != null && !co.m_WaitWWW.isDone) continue;
                Step(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            s_Invokes.Add(new InvokeCall { target = target, method = method, time = time });
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in s_Invokes.ToArray())
            {
                if (call.time > Time.time || !s_Invokes.Contains(call)) continue;
                s_Invokes.Remove(call);
                if (call.target.m_Destroyed) continue;
                var m = Messages.Find(call.target.GetType(), call.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + call.target.GetType().Name + "." + call.method + " couldn't be called.");
                    continue;
                }
                Messages.Call(call.target, m, null);
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float time)
        {
            s_PendingDestroy.Add((obj, time));
        }

        static void ProcessDestroys()
        {
            var due = new List<Object>();
            for (int i = 0; i < s_PendingDestroy.Count; )
            {
                if (s_PendingDestroy[i].time > Time.time) { i++; continue; }
                due.Add(s_PendingDestroy[i].obj);
                s_PendingDestroy.RemoveAt(i);
            }
            if (due.Count == 0) return;
            foreach (Object obj in due) DestroyNow(obj);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Objects.RemoveAll(o => o.m_Destroyed);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = Hierarchy(go);
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour b && b.m_Live && !b.m_Destroyed) { b.m_Live = false; Messages.CallLifecycle(b, "OnDisable"); }
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed) Messages.CallLifecycle(b, "OnDestroy");
                Transform parent = go.transform.parent;
                if (parent != null) parent.m_Children.Remove(go.transform);
                foreach (GameObject g in Hierarchy(go))
                {
                    foreach (Component c in g.m_Components) MarkDestroyed(c);
                    g.m_Destroyed = true;
                }
                s_SceneObjects = null;
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed: destroy the GameObject instead.");
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour b)
                {
                    if (b.m_Live) { b.m_Live = false; Messages.CallLifecycle(b, "OnDisable"); }
                    if (b.m_Awoken) Messages.CallLifecycle(b, "OnDestroy");
                }
                if (comp.m_GameObject != null) comp.m_GameObject.m_Components.Remove(comp);
                MarkDestroyed(comp);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void MarkDestroyed(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour b)
            {
                StopCoroutines(b);
                s_Invokes.RemoveAll(i => i.target == (object)b);
                RemoveRef(s_PendingStart, b);
            }
        }

        // Removal by reference (Object.Equals makes all destroyed objects equal, as Unity's).
        static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            list.RemoveAll(x => ReferenceEquals(x, item));
        }
    }
}
