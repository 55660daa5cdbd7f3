///-------------------------------------------------
/// Treat Draggable Entity
/// this class inherits from SeedDraggableEntity.
/// there might be little to ZERO difference from 
/// one another, but if there is some nuances that
/// we need for our animations for things like seed stains
/// we can change the logic here
///-------------------------------------------------

using UnityEngine;

public class TreatDraggableEntity : SeedDraggableEntity 
{
    private Animation m_PayoffAnimation;
    protected override void Awake()
    {
        base.Awake();
        // Null when the prefab has no Animation, and PlayPayoffAnimation then does nothing.
        m_PayoffAnimation = GetComponent<Animation>();
    }

    public void PlayPayoffAnimation()
    {
        if(null != m_PayoffAnimation)
        {
            m_PayoffAnimation.Play();
        }
    }
}
