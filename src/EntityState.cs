using UnityEngine;

/// <summary>
/// Commonality between all EntityContexts. There is only one state ('Idle') that's used
/// between all of them, but keep this type around for the sake of consistency.
/// </summary>
public class EntityState : State
{
    /// <summary>
    /// The string is limited to eEntityStateId names, and Awake copies it into StateId so contexts
    /// can look the state up by that id.
    /// </summary>
    [TypeSafeEnumAttribute(typeof(eEntityStateId))]
	public string m_EntityStateId;

    protected virtual void Awake()
    {
        StateId = m_EntityStateId;
    }
}

/// <summary>
/// Defines our set of possible Entity state ids.
/// </summary>
public class eEntityStateId : TypeSafeEnum
{
	/// <summary>
	/// IDLE_STATE is assigned in the static constructor, which runs after all field initializers.
	/// It is therefore created last, and any code that relies on creation order will see it after
	/// the others.
	/// </summary>
	public static readonly eEntityStateId IDLE_STATE;

	//generic care states
	public static readonly eEntityStateId NEED_WATER_STATE = new eEntityStateId();
	public static readonly eEntityStateId NEED_SUN_STATE = new eEntityStateId();
	public static readonly eEntityStateId TRANSITION_STATE = new eEntityStateId();

	//Null State
	public static readonly eEntityStateId NULL_STATE = new eEntityStateId();

	//SEED
	public static readonly eEntityStateId SEED_STATE = new eEntityStateId();

	//BABY
	public static readonly eEntityStateId BABY_STATE = new eEntityStateId();

	//HARVEST_NODE
	public static readonly eEntityStateId NEED_WATER_2_STATE = new eEntityStateId();
	public static readonly eEntityStateId HARVEST_STATE = new eEntityStateId();
	public static readonly eEntityStateId FRUIT_HARVESTED_STATE = new eEntityStateId();
	
	public static readonly eEntityStateId RECYCLE_STATE = new eEntityStateId();

	public static readonly eEntityStateId NEED_SUN_DELAY_STATE = new eEntityStateId();
	public static readonly eEntityStateId NEED_WATER_2_DELAY_STATE = new eEntityStateId();
	public static readonly eEntityStateId FRUIT_HARVESTED_DELAY_STATE = new eEntityStateId();

	static eEntityStateId()
	{
		IDLE_STATE = new eEntityStateId();
	}

	/// <summary>
	/// Conversion utility since these are publically acessible fields.
	/// </summary>
	/// <param name="value">The TypeSafeEnum we want to retrieve.</param>
	public static implicit operator eEntityStateId( string value)
	{
		// This returns null when the string does not name an eEntityStateId, either because the
		// lookup fails or because the value belongs to a different enum type.
		return TypeSafeEnum.ImplicitOperator( value) as eEntityStateId;
	}
}
