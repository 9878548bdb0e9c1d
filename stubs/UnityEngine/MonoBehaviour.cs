// Stand-in for Unity's UnityEngine.MonoBehaviour (no Unity on this machine): coroutines, Invoke, and messages called by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state kept by Engine.
        internal bool m_Awoken, m_Live, m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal Action m_Update, m_LateUpdate, m_OnGUI;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, Time.time + time);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // What StartCoroutine returns; "yield return" it to wait for that coroutine's end.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal int m_YieldFrame;          // the frame when it last yielded: it resumes in a later one
        internal float m_WaitUntil;         // WaitForSeconds: Time.time to resume at
        internal bool m_EndOfFrame;         // WaitForEndOfFrame
        internal Coroutine m_WaitFor;       // a nested coroutine
        internal WWW m_WaitWWW;

        internal Coroutine()
        {
        }
    }

    // Finding and calling methods by name (public or private, as Unity's messages).
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        // The most derived instance method with that name and parameter count, declared below MonoBehaviour.
        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (s_Cache.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            s_Cache[key] = found;
            return found;
        }

        // A per-frame message (Update, LateUpdate, OnGUI) as a direct call; exceptions are logged.
        internal static Action Delegate(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name, 0);
            if (m == null) return null;
            if (m.ReturnType != typeof(void)) return () => Call(b, m, null);
            var call = (Action)m.CreateDelegate(typeof(Action), b);
            return () =>
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            };
        }

        // Calls a message; exceptions are logged like Unity's console and the caller goes on.
        internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
            return null;
        }

        // A lifecycle message (Awake, OnEnable, Start...) if the behaviour has it; Start may be a coroutine.
        internal static void CallLifecycle(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name, 0);
            if (m == null) return;
            object r = Call(b, m, null);
            if (r is IEnumerator routine && !b.m_Destroyed) b.StartCoroutine(routine);
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in go.activeInHierarchy ? go.m_Components.ToArray() : new Component[0])
            {
                if (!(c is MonoBehaviour b) || b.m_Destroyed) continue;
                MethodInfo m = hasValue ? FindFor(b.GetType(), name, value) : Find(b.GetType(), name, 0);
                if (m == null)
                {
                    if (!hasValue && Find(b.GetType(), name, 1) != null)
                    {
                        Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": calling function " + name + " with no parameters but the function requires 1.");
                        received = true;
                    }
                    continue;
                }
                received = true;
                Call(b, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // With an argument: a one-parameter method that takes it, else the parameterless one.
        static MethodInfo FindFor(Type type, string name, object value)
        {
            MethodInfo one = Find(type, name, 1);
            if (one != null)
            {
                Type p = one.GetParameters()[0].ParameterType;
                if (value == null ? !p.IsValueType : p.IsInstanceOfType(value)) return one;
            }
            return Find(type, name, 0);
        }
    }
}
