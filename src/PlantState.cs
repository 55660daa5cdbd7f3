using UnityEngine;

/// <summary>
/// Base for all plant stages. Every hook here is empty and is meant to be overridden.
/// </summary>
public class PlantState : EntityState
{

	public virtual void HidePlantState()
	{
		
	}
	
	/// <summary>
	/// Empty by default; stages that hide or show their own visuals override these.
	/// </summary>
	public virtual void ShowPlantState()
	{

	}
	
	#region PressState
	
	/// <summary>
	/// Inheriting states can (and should) override this to implement their specific behaviour.
	/// </summary>
	public virtual void OnTouchBegan(TouchEvent evt)
	{
	}
	
	/// <summary>
	/// Inheriting states can (and should) override this to implement their specific behaviour.
	/// </summary>
	public virtual void OnTouchMoved(TouchEvent evt)
	{
	}
	
	/// <summary>
	/// Inheriting states can (and should) override this to implement their specific behaviour.
	/// </summary>
	public virtual void OnTouchEnded(TouchEvent evt)
	{
	}
	
	/// <summary>
	/// Inheriting states can (and should) override this to implement their specific behaviour.
	/// </summary>
	public virtual void OnEntityTouched()
	{
		
	}
	
	#endregion
	#region ThoughtBubble
	/// <summary>
	/// Show ThoughtBubble State.
	/// </summary>
	public virtual void ShowThoughtBubble(bool immediate = false)
	{
	
	}

	/// <summary>
	/// Hide ThoughtBubble State.
	/// </summary>
	
	public virtual void HideThoughtBubble(System.Action callBack = null)
	{

	}

	#endregion

	/// <summary>
	/// Wired to the bubble's button in GaugeState.Awake; it does nothing unless a stage overrides
	/// it.
	/// </summary>
	protected virtual void OnThoughtBubbleTapped()
	{

	}
}
