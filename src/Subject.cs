using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A component that notifies its registered observers. An observer is registered once, however
/// often it asks.
/// </summary>
public class Subject : MonoBehaviour, ISubject
{
	protected List<IObserver> m_Observers = new List<IObserver>();

	public virtual void RegisterObserver(IObserver observer)
	{
		if (observer != null && !m_Observers.Contains(observer))
		{
			m_Observers.Add(observer);
		}
	}

	public virtual void UnregisterObserver(IObserver observer)
	{
		m_Observers.Remove(observer);
	}

	/// <summary>
	/// Works on a copy of the list, so an observer may unregister itself (or others) while it is
	/// being told.
	/// </summary>
	public virtual void NotifyObservers(object args = null)
	{
		foreach (IObserver observer in m_Observers.ToArray())
		{
			observer.OnNotify(this, args);
		}
	}

	protected virtual void OnDestroy()
	{
		m_Observers.Clear();
	}
}
