/*
 * Passes each fired animation event's name on to NotifyObservers.
 */
using UnityEngine;

public class GenericAnimationEvent : Subject
{
	public void OnEventFired(string eventName)
	{
		NotifyObservers(eventName);
	}
}
