// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines and the player loop that
// the host drives one frame at a time, on simulated time. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

        internal bool m_awoken;
        internal bool m_started;

        internal void CallAwake()
        {
            if (m_awoken)
            {
                return;
            }
            m_awoken = true;
            s_behaviours.Add(this);
            SendMessage("Awake");
        }

        /// <summary>
        /// Calls the engine message of that name, declared on this type or a base type, public or
        /// not; an exception is logged and the loop goes on, as in Unity.
        /// </summary>
        internal void SendMessage(string message)
        {
            Type type = GetType();
            if (!s_messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            PlayerLoop.s_coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.m_done = true;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSecondsRealtime(float time)
        {
            m_seconds = time;
        }
    }

    /// <summary>
    /// A running coroutine: a stack of enumerators, the nested ones on top.
    /// </summary>
    public class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour m_owner;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        int m_resumeFrame;
        float m_resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }

        internal bool Alive => !m_done && m_owner && m_owner.gameObject.activeInHierarchy;

        internal bool Ready => Time.frameCount >= m_resumeFrame && Time.realtimeSinceStartup >= m_resumeTime;

        /// <summary>
        /// Runs to the next yield: null and WaitForEndOfFrame wait for the next frame, a
        /// WaitForSecondsRealtime for its simulated seconds, a nested IEnumerator runs at once.
        /// </summary>
        internal void Step()
        {
            while (Alive && m_stack.Count > 0)
            {
                bool moved;
                try
                {
                    moved = m_stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_done = true;
                    return;
                }
                if (!moved)
                {
                    m_stack.Pop();
                    continue;
                }
                object current = m_stack.Peek().Current;
                if (current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                m_resumeFrame = Time.frameCount + 1;
                if (current is WaitForSecondsRealtime wait)
                {
                    m_resumeTime = Time.realtimeSinceStartup + wait.m_seconds;
                }
                return;
            }
            m_done = true;
        }
    }

    /// <summary>
    /// The engine's player loop, driven by the host one frame at a time: Start once for each new
    /// component, Update of each enabled component on an active object, the coroutines, then the
    /// pending destroys.
    /// </summary>
    public static class PlayerLoop
    {
        internal static List<Object> s_pendingDestroys = new List<Object>();
        internal static List<Coroutine> s_coroutines = new List<Coroutine>();

        public static bool Quitting { get; internal set; }

        public static void Frame(float deltaTime)
        {
            if (Quitting)
            {
                return;
            }
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.realtimeSinceStartup += deltaTime;

            var behaviours = MonoBehaviour.s_behaviours.Where(b => b && b.isActiveAndEnabled).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.m_started))
            {
                behaviour.m_started = true;
                behaviour.SendMessage("Start");
            }
            foreach (var behaviour in behaviours.Where(b => b && b.isActiveAndEnabled))
            {
                behaviour.SendMessage("Update");
            }
            foreach (var coroutine in s_coroutines.ToList())
            {
                if (coroutine.Alive && coroutine.Ready)
                {
                    coroutine.Step();
                }
            }
            s_coroutines.RemoveAll(c => !c.Alive);
            foreach (var obj in s_pendingDestroys.ToList())
            {
                if (obj)
                {
                    obj.OnDestroyed();
                }
            }
            s_pendingDestroys.Clear();
            MonoBehaviour.s_behaviours.RemoveAll(b => !b);
        }

        /// <summary>
        /// Unloads the scene at once and resets the clock and the devices, for a new scene in the
        /// same process.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in GameObject.s_all.Where(g => g.transform.parent == null).ToList())
            {
                gameObject.OnDestroyed();
            }
            GameObject.s_all.Clear();
            MonoBehaviour.s_behaviours.Clear();
            s_coroutines.Clear();
            s_pendingDestroys.Clear();
            Quitting = false;
            Time.frameCount = 0;
            Time.deltaTime = 0;
            Time.realtimeSinceStartup = 0;
            Random.InitState(0);
            Virtualis.PatientManager.Communication.Reset();
            Virtualis.Device.Platform.StaticVR.Reset();
        }
    }
}
