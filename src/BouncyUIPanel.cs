/*
 * Adds a two-leg bounce to a UI panel's show and hide animations. Each call first animates to a
 * point past the displayed position, on the side away from the hidden position, and swaps in
 * OnPreBounceAnimationComplete as the completion delegate. That handler restores the caller's
 * delegate and animates the second leg to the final position.
 */
using UnityEngine;

public class BouncyUIPanel : UIPanel
{    
    public float m_BounceDistance = 25.0f;
    public float m_BounceDuration = 0.3f;

    protected PanelAnimationCompleteDelegate m_OnBounceComplete;
    protected float m_HideDuration;

    public override void Show(bool playSFX = true, bool canPause = true)
    {
        Initialize();

        if (playSFX)
        {
            AudioManager.Instance.PlaySFX(m_SFXShow);
        }

        m_IsHidden = false;
        // This is the overshoot point: with m_HiddenPositionDiff (0,-200,0) and a distance of 25,
        // the panel first moves 25 units above its displayed position.
        Vector3 stopPosition = m_DisplayedPosition - m_HiddenPositionDiff.normalized * m_BounceDistance;
        // The caller's completion delegate is parked until the second leg finishes; a bounce
        // still in its first leg has parked it already.
        if (m_PanelAnimationCompleteDelegate != OnPreBounceAnimationComplete)
        {
            m_OnBounceComplete = m_PanelAnimationCompleteDelegate;
        }
        m_PanelAnimationCompleteDelegate = OnPreBounceAnimationComplete;
        Animate(stopPosition, m_AnimationDuration, canPause);
    }

    public override void Hide(float duration, bool playSFX = true, bool canPause = true)
    {
        if (duration <= 0.0f)
        {
            base.Hide(duration, playSFX, canPause);
        }
        else
        {
            Initialize();

            if (playSFX)
            {
                AudioManager.Instance.PlaySFX(m_SFXHide);
            }

            m_IsHidden = true;
            m_HideDuration = duration;
            Vector3 stopPosition = m_DisplayedPosition - m_HiddenPositionDiff.normalized * m_BounceDistance;
            if (m_PanelAnimationCompleteDelegate != OnPreBounceAnimationComplete)
            {
                m_OnBounceComplete = m_PanelAnimationCompleteDelegate;
            }
            m_PanelAnimationCompleteDelegate = OnPreBounceAnimationComplete;
            // The wind-up leg lasts at most m_BounceDuration, and the full m_HideDuration is then
            // spent on the second leg.
            Animate(stopPosition, Mathf.Min(m_BounceDuration, m_HideDuration), true);
        }
    }

    public void StopAnimation(bool callCompleteDelegate = true)
    {
        if (m_CurrentAnimation != null)
        {
            m_CurrentAnimation.StopAnimation(callCompleteDelegate);
        }
    }

    protected void OnPreBounceAnimationComplete(bool isHidden)
    {
        // Restoring the parked delegate before animating lets the second leg's completion reach
        // the caller.
        m_PanelAnimationCompleteDelegate = m_OnBounceComplete;

        Vector3 stopPosition = isHidden ? m_DisplayedPosition + m_HiddenPositionDiff : m_DisplayedPosition;
        float duration = isHidden ? m_HideDuration : m_BounceDuration;
        Animate(stopPosition, duration, true);
    }
}
