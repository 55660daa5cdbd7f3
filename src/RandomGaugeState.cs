/*
 * Picks one of several interactive sky elements at random each time the state initialises, and
 * matches the thought bubble's type to it.
 */
using UnityEngine;

using System.Collections.Generic;

using TelraTia.Managers;
using TelraTia.Cameras;

public class RandomGaugeState : GaugeState
{

	[SerializeField] protected List<InteractiveEntityComponent> m_InteractiveComponents = null;

	protected override void Init()
	{
		base.Init();
		foreach(InteractiveEntityComponent component in m_InteractiveComponents)
		{
			component.Deactivate();
		}

		// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
		// Count - 1. A CLOUD gives a water bubble, a SUN a sun bubble, and any other type leaves
		// the bubble type unchanged.
		m_InteractiveEntityComponent = m_InteractiveComponents[Random.Range(0,m_InteractiveComponents.Count)];
		m_InteractiveEntityComponent.Activate();

		switch(m_InteractiveEntityComponent.TouchableType)
		{
			case SkyInteractiveElement.eSkyTouchable.CLOUD:
				m_ThoughtBubble.BubbleType = ThoughtBubble.eBubbleType.WATER;
				break;
			case SkyInteractiveElement.eSkyTouchable.SUN:
				m_ThoughtBubble.BubbleType = ThoughtBubble.eBubbleType.SUN;
				break;
		}


	}

	public override void DeactivateInteractiveElement()
	{
		base.DeactivateInteractiveElement();
		foreach(InteractiveEntityComponent component in m_InteractiveComponents)
		{
			component.Deactivate();
		}
	}
}
