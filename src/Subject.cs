using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A component that notifies its registered observers. An observer is registered once, however
/// often it asks.
/// </summary>
public class Subject : MonoBehaviour, ISubject
{
	/// <summary>
	/// Observers set in the inspector (components that are IObservers); they are registered the
	/// first time the subject is used.
	/// </summary>
	[SerializeField]
	protected List<MonoBehaviour> m_SerializedObservers = new List<MonoBehaviour>();

	protected List<IObserver> m_Observers = new List<IObserver>();
	private bool m_AreSerializedObserversAdded;

	public virtual void RegisterObserver(IObserver observer)
	{
		AddSerializedObservers();
		if (observer != null && !m_Observers.Contains(observer))
		{
			m_Observers.Add(observer);
		}
	}

	public virtual void UnregisterObserver(IObserver observer)
	{
		AddSerializedObservers();
		m_Observers.Remove(observer);
	}

	/// <summary>
	/// Works on a copy of the list, so an observer may unregister itself (or others) while it is
	/// being told.
	/// </summary>
	public virtual void NotifyObservers(object args = null)
	{
		AddSerializedObservers();
		foreach (IObserver observer in m_Observers.ToArray())
		{
			observer.OnNotify(this, args);
		}
	}

	protected virtual void OnDestroy()
	{
		m_Observers.Clear();
	}

	private void AddSerializedObservers()
	{
		if (m_AreSerializedObserversAdded)
		{
			return;
		}

		m_AreSerializedObserversAdded = true;
		foreach (MonoBehaviour behaviour in m_SerializedObservers)
		{
			IObserver observer = behaviour as IObserver;
			if (observer != null && !m_Observers.Contains(observer))
			{
				m_Observers.Add(observer);
			}
		}
	}
}
