/*
 * Forwards touches on a collider to the plant's current state: a touch that begins sets the
 * InputState's IsReceivingInput flag, and a touch that ends clears it. Handlers are attached in
 * OnEnable and removed in OnDisable, so a disabled button does not react.
 */
using UnityEngine;
using WorldMap.Entities.Components;
using WorldMap.Touch;
using ClientCommon;

public class PlantTempButton : MonoBehaviour
{
	#region SerializedData
	[SerializeField]
	protected PlantContext m_PlantContext;

	[SerializeField]
	protected TouchableCollider m_TouchableCollider;
	#endregion

	protected void OnEnable()
	{
		if(m_TouchableCollider != null)
		{
			m_TouchableCollider.m_OnTouchBegan += OnTouchBegan;
			m_TouchableCollider.m_OnTouchMoved += OnTouchMoved;
			m_TouchableCollider.m_OnTouchEnded += OnTouchEnded;
		}
	}

	protected void OnDisable()
	{
		if(m_TouchableCollider != null)
		{
			m_TouchableCollider.m_OnTouchBegan -= OnTouchBegan;
			m_TouchableCollider.m_OnTouchMoved -= OnTouchMoved;
			m_TouchableCollider.m_OnTouchEnded -= OnTouchEnded;
		}
	}

	protected virtual void OnTouchBegan(TouchEvent evt)
	{
        // The flag is set only when the current state is an InputState at that moment; other
        // states ignore the touch.
        if (m_PlantContext != null && m_PlantContext.CurrentState is InputState)
        {
            (m_PlantContext.CurrentState as InputState).IsReceivingInput = true;
        }
	}

	/// <summary>
	/// Subscribed, but does nothing here; subclasses can override it.
	/// </summary>
	protected virtual void OnTouchMoved(TouchEvent evt)
	{
	}

	protected virtual void OnTouchEnded(TouchEvent evt)
	{
        if (m_PlantContext != null && m_PlantContext.CurrentState is InputState)
        {
            (m_PlantContext.CurrentState as InputState).IsReceivingInput = false;
        }
	}
}
