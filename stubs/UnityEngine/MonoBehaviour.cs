// Stand-in for Unity's MonoBehaviour: script lifecycle messages found by name, coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's MonoBehaviour, this stub has no static print method and no useGUILayout
    /// property.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private class PendingInvoke
        {
            public MonoBehaviour m_Owner;
            public string m_MethodName;
            public double m_DueTime;
            public float m_RepeatRate;
        }

        private static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();

        internal bool m_Awoken;
        internal bool m_Started;
        // OnEnable was sent and OnDisable not yet.
        internal bool m_OnEnableSent;

        // Enabled and on an object active in the scene: gets Start, Update and LateUpdate.
        internal bool IsRunning
        {
            get { return m_Enabled && !m_IsDestroyed && m_GameObject.IsActiveInScene; }
        }

        #region Lifecycle

        // The object became active in the hierarchy (or this was added to an active object).
        internal void OnActivated()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Messages.Call(this, "Awake");
            }
            if (m_Enabled && !m_OnEnableSent && !m_IsDestroyed && m_GameObject.IsActiveInScene)
            {
                m_OnEnableSent = true;
                Messages.Call(this, "OnEnable");
            }
        }

        // The object left the active hierarchy: OnDisable, and its coroutines stop.
        internal void OnDeactivated()
        {
            if (m_OnEnableSent)
            {
                m_OnEnableSent = false;
                Messages.Call(this, "OnDisable");
            }
            Coroutine.StopAll(this);
        }

        internal void OnEnabledChanged()
        {
            if (m_IsDestroyed || ReferenceEquals(m_GameObject, null) || !m_GameObject.IsActiveInScene) return;
            if (m_Enabled && !m_OnEnableSent)
            {
                m_OnEnableSent = true;
                Messages.Call(this, "OnEnable");
            }
            else if (!m_Enabled && m_OnEnableSent)
            {
                m_OnEnableSent = false;
                Messages.Call(this, "OnDisable");
            }
        }

        #endregion

        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Messages.Find(GetType(), methodName, value != null ? 1 : 0);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)Messages.Invoke(this, method, method.GetParameters().Length == 1 ? new object[] { value } : null);
            return StartCoroutine(routine, methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!m_GameObject.IsActiveInScene)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutine.Stop(this, c => c.m_Routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutine.Stop(this, c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutine.Stop(this, c => c.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopAll(this);
        }

        #endregion

        #region Invoke

        /// <summary>
        /// Unity also has InvokeRepeating; this stub has none, so AddInvoke is only reached from
        /// here and m_RepeatRate is always 0.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            AddInvoke(methodName, time, 0f);
        }

        private void AddInvoke(string methodName, float time, float repeatRate)
        {
            s_Invokes.Add(new PendingInvoke { m_Owner = this, m_MethodName = methodName, m_DueTime = Time.s_Time + time, m_RepeatRate = repeatRate });
        }

        public void CancelInvoke()
        {
            s_Invokes.RemoveAll(i => i.m_Owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            s_Invokes.RemoveAll(i => i.m_Owner == this && i.m_MethodName == methodName);
        }

        public bool IsInvoking()
        {
            return s_Invokes.Exists(i => i.m_Owner == this);
        }

        public bool IsInvoking(string methodName)
        {
            return s_Invokes.Exists(i => i.m_Owner == this && i.m_MethodName == methodName);
        }

        // Calls the invokes that are due; repeating ones are moved to their next time.
        internal static void RunDueInvokes()
        {
            foreach (PendingInvoke invoke in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(invoke) || invoke.m_DueTime > Time.s_Time) continue;
                if (invoke.m_Owner == null)
                {
                    s_Invokes.Remove(invoke);
                    continue;
                }
                if (invoke.m_RepeatRate > 0f) invoke.m_DueTime += invoke.m_RepeatRate;
                else s_Invokes.Remove(invoke);
                MethodInfo method = Messages.Find(invoke.m_Owner.GetType(), invoke.m_MethodName, 0);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + invoke.m_Owner.GetType().Name + "." + invoke.m_MethodName + " couldn't be called.");
                    continue;
                }
                Messages.Invoke(invoke.m_Owner, method, null);
            }
        }

        internal static void CancelAllInvokes(MonoBehaviour owner)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.m_Owner, owner));
        }

        internal static void ResetInvokes()
        {
            s_Invokes.Clear();
        }

        #endregion
    }
}
