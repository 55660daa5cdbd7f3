/// <summary>
/// A state that hides wish bubbles and makes the entity untouchable. On entry it stops the
/// animation on every puppet, so each facing stands still.
/// </summary>
public class DynamicEntityDisabledState : DynamicEntityState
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
    // State Method Overrides
    //
    public override void OnBegin()
    {
        base.OnBegin();

        foreach (var animation in m_CharacterContext.PuppetAnimations)
        {
            animation.Animation.Stop();
        }
    }
}
