using GameEnums;
using UnityEngine;

/// <summary>
/// Holds the payoff set pieces. Each getter activates its object on first access, so reading a
/// property has a side effect.
/// </summary>
public class PlantingPayoff : MonoBehaviour
{
    [SerializeField] private Animation m_PayoffAnimationBack;
    [SerializeField] private Animation m_PayoffAnimationFront;
    [SerializeField] private MultipleTreatsSeedColorRamp m_FinalSeedIcon;

    /// <summary>
    /// Activates the back animation object if needed before handing it out.
    /// </summary>
    public Animation AnimationBack
    {
        get
        {
            // enable the animator if its currently disabled
            if(!m_PayoffAnimationBack.gameObject.activeSelf)
            {
                m_PayoffAnimationBack.gameObject.SetActive(true);   // NOTE: This is required because if the set piece isn't activated it will not correctly switch on fullscreen resolution switches
            }

            return m_PayoffAnimationBack;
        }
    }

    public Animation AnimationFront 
    {
        get
        { 
            // enable the animator if its currently disabled
            if(!m_PayoffAnimationFront.gameObject.activeSelf)
            {
                m_PayoffAnimationFront.gameObject.SetActive(true);   // NOTE: This is required because if the set piece isn't activated it will not correctly switch on fullscreen resolution switches
            }

            return m_PayoffAnimationFront; 
        }
    }

    /// <summary>
    /// Activates the final seed icon's object if needed before returning it.
    /// </summary>
    public MultipleTreatsSeedColorRamp FinalTreat 
    {
        get
        {
            // enable the renderer if its currently disabled
            if(!m_FinalSeedIcon.gameObject.activeSelf)
            {
                m_FinalSeedIcon.gameObject.SetActive(true);   // NOTE: This is required because if the set piece isn't activated it will not correctly switch on fullscreen resolution switches
            }

            return m_FinalSeedIcon; 
        }
    }
}
