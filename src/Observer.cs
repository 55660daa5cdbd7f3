using UnityEngine;

/// <summary>
/// A component that observes subjects.
/// </summary>
public class Observer : MonoBehaviour, IObserver
{
	public virtual void OnNotify(ISubject subject, object args)
	{
	}
}
