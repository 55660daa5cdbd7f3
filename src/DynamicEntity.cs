/*
 * Connects an entity moved by MoveToPoint to its DynamicEntityContext state machine. Initialize
 * runs from Entity.Awake after the entity's components are registered. It finds the context,
 * points it back at this entity, and subscribes to movement and direction events. Movement start
 * and stop go to the context, which passes them to the current state. OnDestroy removes the same
 * subscriptions.
 */
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Entities.Components;

[RequireComponent(typeof(MoveToPoint))]
public class DynamicEntity : Entity
{
	//
	// Variables
	//
	[SerializeField]
	protected DynamicEntityContext 	m_DynamicEntityContext = default(DynamicEntityContext);
	//
	// Component Members
	//
	protected MoveToPoint m_MoveToPoint = default(MoveToPoint);

	//
	// Properties
	//
	public DynamicEntityContext DynamicEntityContext
	{
		get { return m_DynamicEntityContext; }
	}

	//
	// Monobehavior implementation
	//
	protected override void Initialize ()
	{
		base.Initialize();

		// A context assigned in the inspector is kept; otherwise the first one on this object or
		// its children is used.
		if(m_DynamicEntityContext == null)
		{
			m_DynamicEntityContext = GetComponentInChildren<DynamicEntityContext>();
		}

		m_DynamicEntityContext.Entity = this;

		m_MoveToPoint = GetFirstEntityComponent<MoveToPoint>();
		m_MoveToPoint.OnEntityStart += OnStartMoving;
		m_MoveToPoint.OnEntityStop += OnStopMoving;

		OnDirectionChanged += m_DynamicEntityContext.OnDirectionChanged;
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();

		if(m_MoveToPoint != null)
		{
			m_MoveToPoint.OnEntityStart -= OnStartMoving;
			m_MoveToPoint.OnEntityStop -= OnStopMoving;
		}

		if(m_DynamicEntityContext != null)
		{
			OnDirectionChanged -= m_DynamicEntityContext.OnDirectionChanged;
		}
	}

	#region Callbacks
	public virtual void OnStartMoving(Entity entity)
	{
		m_DynamicEntityContext.OnStartMoving();
	}

	public virtual void OnStopMoving(Entity entity)
	{
		m_DynamicEntityContext.OnStopMoving();
	}
	#endregion

	#region Public Methods
	public override void Load ()
	{
		base.Load ();

		// Runs after base.Load has restored the saved position, so the loading state begins with
		// the entity already placed.
		m_DynamicEntityContext.SetCurrentState(eDynamicEntityStateId.LOADING_STATE);
	}

	public virtual void StopMovement()
	{
		m_MoveToPoint.StopMovement();
	}
	#endregion
}
