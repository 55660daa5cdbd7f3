/*
 * Subscribes OnEntityTouched to its first Touchable's OnFired event in Awake; the handler is empty
 * and does nothing until overridden.
 */
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Entities.Components;

public class TappableEntity : Entity
{
	private Touchable m_Touchable;

	protected override void Awake()
	{
		base.Awake();

		m_Touchable = this.GetFirstEntityComponent<Touchable>();
		if (m_Touchable != null)
		{
			m_Touchable.OnFired += OnEntityTouched;
		}
	}

	public virtual void OnEntityTouched( System.Object obj, TouchEventArgs args )
	{
	}
}
