/*
 * A state that hides wish bubbles and makes the entity untouchable. On entry it disables touches,
 * clears the grid location and plays the Idle clip.
 */
using UnityEngine;
using WorldMap.Entities;

public class DynamicEntityActivityState : DynamicEntityState
{
    //
    // Member
    //
    protected Entity m_RewardEntity = default(Entity);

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

    public Entity RewardEntity
    {
        get { return m_RewardEntity; }
        set { m_RewardEntity = value; }
    }

    //
    // State Method Overrides
    //
    public override void OnBegin()
    {
        base.OnBegin();

        if (m_CharacterContext != null)
        {
            m_CharacterContext.EnableTouches(false);
        }

        // An empty location unregisters the entity from its previous grid location, if it had one,
        // and registers no new one.
        m_CharacterContext.CurrentLocation = string.Empty;
        PlayIdleAnimation();
    }

    protected virtual void PlayIdleAnimation()
    {
        if (m_CharacterContext != null)
        {
            m_CharacterContext.PlayAnimation("Idle");
        }
    }
}
