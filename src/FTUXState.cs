/*
 * Base tutorial step that shows its UI on entry and on resume, and ticks a three-second inactivity
 * hint timer every update.
 */
using UnityEngine;

public class FTUXState : State
{
	public const float INACTIVITY_HINT_TIME = 3.0f;
	protected Timer m_InactivityHintTimer = new Timer( INACTIVITY_HINT_TIME);

	public override void OnBegin()
	{
		base.OnBegin();

		this.ShowUI();
	}

	public virtual void Resume()
	{
		this.ShowUI();
	}

	public override void UpdateState()
	{
		base.UpdateState();

		m_InactivityHintTimer.Update();
	}

	public virtual void ShowUI()
	{
	}
}
