/*
 * Plays every wind animation and marks the state done at once, without waiting for the animations
 * to finish.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindEvent : SkyEventState 
{
	[SerializeField] protected List<Animation> m_WindAnimations;
  
	public override void OnBegin()
	{
		base.OnBegin();

		m_WindAnimations.ForEach(x => x.Play());

		m_IsDone = true;
	}
}
