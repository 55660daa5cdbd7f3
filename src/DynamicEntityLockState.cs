/*
 * A state that hides wish bubbles and disables touches. It names idle as its next state, but
 * unlike loading it does not mark itself done on entry.
 */
using UnityEngine;

public class DynamicEntityLockState : DynamicEntityState 
{
    //
    // Properties
    //
    public override bool CanShowWishBubble
    {
        get { return false; }
    }

    public override bool IsEntityTouchable
    {
        get { return false; }
    }

    //
	// Overrides
	//
	public override void OnBegin()
	{
		base.OnBegin();

		m_NextStateID = eDynamicEntityStateId.IDLE_STATE;

		if (m_CharacterContext != null)
		{
			m_CharacterContext.EnableTouches(false);
		}
	}

}
