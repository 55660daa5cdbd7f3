// Stand-in for Unity's coroutines: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame and
// CustomYieldInstruction, resumed by the frame loop (Engine.Step).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Waits while keepWaiting is true (checked once a frame, as a nested coroutine).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private enum eWait { NEXT_FRAME, SECONDS, END_OF_FRAME, COROUTINE }

        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;

        private eWait m_Wait;
        private int m_ResumeFrame;
        private double m_ResumeTime;
        private Coroutine m_WaitingFor;

        private Coroutine()
        {
        }

        // Runs the routine at once up to its first yield.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_Running.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        // Runs up to the next yield and records what it waits for.
        private void Advance()
        {
            while (true)
            {
                if (m_Done) return;
                bool hasNext;
                try
                {
                    hasNext = m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, m_Owner);
                    hasNext = false;
                }
                if (m_Done) return;
                if (!hasNext)
                {
                    Finish();
                    return;
                }
                object current = m_Routine.Current;
                Coroutine nested = current as Coroutine;
                IEnumerator nestedRoutine = current as IEnumerator;
                WaitForSeconds seconds = current as WaitForSeconds;
                if (nestedRoutine != null) nested = Start(m_Owner, nestedRoutine, null);
                if (nested != null)
                {
                    // A nested coroutine that is already over lets this one go on at once.
                    if (nested.m_Done) continue;
                    m_Wait = eWait.COROUTINE;
                    m_WaitingFor = nested;
                }
                else if (seconds != null)
                {
                    m_Wait = eWait.SECONDS;
                    m_ResumeFrame = Time.frameCount + 1;
                    m_ResumeTime = Time.s_Time + seconds.m_Seconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    // The end of this frame; or of the next one when yielded at the end of a frame or
                    // outside the frame loop.
                    m_Wait = eWait.END_OF_FRAME;
                    m_ResumeFrame = Engine.s_Phase == Engine.ePhase.IN_FRAME ? Time.frameCount : Time.frameCount + 1;
                }
                else
                {
                    // Any other yielded value resumes on the next frame after Update, as null does
                    // in Unity; this stub gives no other YieldInstruction kind a timing of its
                    // own.
                    m_Wait = eWait.NEXT_FRAME;
                    m_ResumeFrame = Time.frameCount + 1;
                }
                return;
            }
        }

        private void Finish()
        {
            m_Done = true;
            s_Running.Remove(this);
            // Coroutines waiting for this one go on now.
            foreach (Coroutine waiting in s_Running.ToArray())
            {
                if (waiting.m_Wait == eWait.COROUTINE && waiting.m_WaitingFor == this && !waiting.m_Done)
                {
                    waiting.m_WaitingFor = null;
                    waiting.Advance();
                }
            }
        }

        private void Kill()
        {
            m_Done = true;
            s_Running.Remove(this);
        }

        // After Update: coroutines that yielded null, WaitForSeconds that are due.
        internal static void ResumeAfterUpdate()
        {
            foreach (Coroutine coroutine in s_Running.ToArray())
            {
                if (coroutine.m_Done) continue;
                if (coroutine.m_Owner == null)
                {
                    coroutine.Kill();
                    continue;
                }
                bool due = coroutine.m_Wait == eWait.NEXT_FRAME && Time.frameCount >= coroutine.m_ResumeFrame
                    || coroutine.m_Wait == eWait.SECONDS && Time.frameCount >= coroutine.m_ResumeFrame && Time.s_Time >= coroutine.m_ResumeTime;
                if (due) coroutine.Advance();
            }
        }

        internal static void ResumeEndOfFrame()
        {
            foreach (Coroutine coroutine in s_Running.ToArray())
            {
                if (coroutine.m_Done || coroutine.m_Wait != eWait.END_OF_FRAME || Time.frameCount < coroutine.m_ResumeFrame) continue;
                if (coroutine.m_Owner == null) coroutine.Kill();
                else coroutine.Advance();
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine coroutine in s_Running.ToArray())
            {
                if (ReferenceEquals(coroutine.m_Owner, owner) && match(coroutine)) coroutine.Kill();
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        internal static void ResetAll()
        {
            foreach (Coroutine coroutine in s_Running) coroutine.m_Done = true;
            s_Running.Clear();
        }
    }
}
