/*
 * Base for every dynamic entity state. It keeps a typed reference to the DynamicEntityContext and
 * takes its state id from a serialized value. It offers walking callbacks and touch and wish
 * bubble flags, both true by default, for subclasses to override.
 */
using UnityEngine;

public class DynamicEntityState : WorldMap.Entities.State 
{
    //
    // Variables
    //
    protected DynamicEntityContext m_CharacterContext;

    //
    // Serialized Members
    //
    [TypeSafeEnum(typeof(eDynamicEntityStateId))]
    public string m_CharacterStateId;

    //
    // Properties
    //
    public override WorldMap.Entities.Context CurrentContext
    {
        get
        {
            return m_CurrentContext;
        }

        set
        {
            m_CurrentContext = value;

            // A context of any other type leaves m_CharacterContext as it was.
            if (value is DynamicEntityContext)
            {
                m_CharacterContext = m_CurrentContext as DynamicEntityContext;
            }
        }
    }

    public virtual bool CanShowWishBubble
    {
        get { return true; }
    }

    public virtual bool IsEntityTouchable
    {
        get { return true; }
    }

    //
    // Monobehavior implementation
    //
    protected virtual void Awake()
    {
        StateId = m_CharacterStateId;
    }

    //
    // Callbacks
    //
    public virtual void OnStartWalking()
    {
    }

    public virtual void OnStopWalking()
    {
    }
}
