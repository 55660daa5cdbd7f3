using System.Collections;

namespace TelraTia.Extensions
{
	/// <summary>
	/// A coroutine that can be stopped from outside: the routine is stepped through Run, which ends
	/// at the next step once Stop is called.
	/// </summary>
	public class StoppableCoroutine
	{
		protected IEnumerator m_Routine;
		protected bool m_IsStopped;
		protected bool m_IsDone;

		public StoppableCoroutine(IEnumerator routine)
		{
			m_Routine = routine;
		}

		public bool IsRunning
		{
			get { return !m_IsStopped && !m_IsDone; }
		}

		/// <summary>
		/// The routine no longer steps; what it yielded last still finishes waiting.
		/// </summary>
		public void Stop()
		{
			m_IsStopped = true;
		}

		/// <summary>
		/// The enumerator to hand to StartCoroutine.
		/// </summary>
		public IEnumerator Run()
		{
			while (!m_IsStopped && m_Routine.MoveNext())
			{
				yield return m_Routine.Current;
			}

			m_IsDone = true;
		}
	}
}
