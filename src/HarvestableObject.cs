/*
 * Makes one treat draggable. Touch callbacks move it with the finger in GUI camera space. On
 * release it flies into its basket if the gesture was a tap or ended inside the basket's drag
 * zone; otherwise it tweens back to its starting local position. The flight runs frame by frame
 * through PhysicsController from a velocity chosen to reach the basket target in FLYING_TIME. On
 * landing it snaps to the target and notifies observers. InitBasket has to be called before any
 * touch end or flight, because those paths read m_Basket.
 */
using System.Collections;
using UnityEngine;
using WorldMap.Touch;

[RequireComponent(typeof(TouchableCollider))]
[RequireComponent(typeof(BoxCollider))]
public class HarvestableObject : SubjectObserver
{
	//------------------------------------------------------------------------
	public enum eHarvestableObjectEvent
	{
		ON_ITEM_DROPPED_IN_ZONE,
		ON_ITEM_LANDED_IN_BASKET,
	}

	#region Inspector Properties
	//------------------------------------------------------------------------
	protected const float TAP_THRESHOLD = 5;
	protected const float RETURN_TO_INITIAL_POSITION_TIME = 1;
	protected TouchableCollider m_TouchCollider;
	public TouchableCollider TouchCollider
	{
		get { return m_TouchCollider; }
	}


	/// <summary>
	/// Local position captured in Awake; used both by ResetPosition and as the target of the return
	/// tween.
	/// </summary>
	protected Vector3 m_InitialPosition;

	protected Vector3 m_TouchStartWorldPosition;
	protected Vector2 m_TouchStartFingerPosition;
	#endregion
	//------------------------------------------------------------------------

	#region Member Variables
	//------------------------------------------------------------------------
	protected const float FLYING_TIME = 1;
	protected HarvestBasket m_Basket;
	public void InitBasket( HarvestBasket basket ) { m_Basket = basket; }

	protected bool m_IsTap;
	protected bool m_UpdatePhysics;
	protected PhysicUpdateData m_PhysicsData = new PhysicUpdateData();
	protected Vector3 m_TargetPosition;

	protected BoxCollider m_BoxCollider;
	public BoxCollider BoxCollider{ get { return m_BoxCollider; } }
	#endregion
	//------------------------------------------------------------------------

	#region MonoBehavior Functions
	//------------------------------------------------------------------------
	protected void Awake()
	{
		m_TouchCollider = GetComponent<TouchableCollider>();
		m_TouchCollider.m_OnTouchBegan = OnTouchBegan;
		m_TouchCollider.m_OnTouchMoved = OnTouchMoved;
		m_TouchCollider.m_OnTouchEnded = OnTouchEnded;
		// Touch starts off; HarvestState.SetHarvestable switches it on for all items.
		m_TouchCollider.IsActive = false;

		m_BoxCollider = GetComponent<BoxCollider>();

		m_InitialPosition = transform.localPosition;
	}
	//------------------------------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Detaches the handlers that Awake assigned.
		m_TouchCollider.m_OnTouchBegan = null;
		m_TouchCollider.m_OnTouchMoved = null;
		m_TouchCollider.m_OnTouchEnded = null;
	}
	//------------------------------------------------------------------------
	protected void Update()
	{
		if ( m_UpdatePhysics )
		{
			
			PhysicsController.UpdatePhysicData( m_PhysicsData, true, Vector3.zero );
			transform.position += m_PhysicsData.deltaPositionInMivilinMeter;
			// Landing is detected as soon as y drops below the target's y. The object then snaps
			// to the target, loses touch, and reports ON_ITEM_LANDED_IN_BASKET once, because
			// physics updates stop.
			if ( transform.position.y < m_TargetPosition.y )
			{
				transform.position = m_TargetPosition;
				m_TouchCollider.IsActive = false;
				NotifyObservers( eHarvestableObjectEvent.ON_ITEM_LANDED_IN_BASKET );
				m_UpdatePhysics = false;
			}
		}
	}
	#endregion
	//------------------------------------------------------------------------

	#region Member Functions
	//------------------------------------------------------------------------
	//------------------------------------------------------------------------
	public void FlyIntoBasket()
	{
		// The target is set first, so z already matches the basket when the velocity is computed.
		SetTargetPosition();
		m_PhysicsData.velocity = PhysicsController.GetVelocityForAirtime( 
			transform.position,
			m_TargetPosition,
			FLYING_TIME );
		m_UpdatePhysics = true;
		m_TouchCollider.IsActive = false;

		// Reparenting under the basket's harvest parent keeps the item with the basket after
		// landing.
		transform.parent = m_Basket.HarvestParent;
		AudioManager.Instance.PlaySFX( SFXData.SFX_TREAT_HARVEST_CYCLE );
	}
	//------------------------------------------------------------------------
	public void ResetPosition()
	{ transform.localPosition = m_InitialPosition; }
	//------------------------------------------------------------------------
	#endregion
	//------------------------------------------------------------------------

	#region Event Functions
	//------------------------------------------------------------------------ 
	protected virtual void OnTouchBegan( TouchEvent evt )
	{
		// Stops any running return tween, so the drag starts from the object's current position.
		iTween.Stop( gameObject );

		m_TouchStartFingerPosition = CameraManager.Instance.GUICamera.ScreenToWorldPoint( evt.position );
		m_TouchStartWorldPosition = transform.position;

		m_IsTap = true;
	}
	//------------------------------------------------------------------------
	protected virtual void OnTouchMoved( TouchEvent evt )
	{
		Vector2 worldTouchPosition = CameraManager.Instance.GUICamera.ScreenToWorldPoint( evt.position );
		// For example, a finger moving 3 units right and 4 up gives a magnitude of 5, which is not
		// above TAP_THRESHOLD, so the gesture is still a tap.
		Vector2 offset = worldTouchPosition - m_TouchStartFingerPosition;
		if ( offset.magnitude > TAP_THRESHOLD )
			m_IsTap = false;

		Vector3 newWorldPosition = m_TouchStartWorldPosition;
		newWorldPosition.x += offset.x;
		newWorldPosition.y += offset.y;
		// While dragged, the object sits at the basket's drag-zone depth rather than its own z.
		newWorldPosition.z = m_Basket.DragZoneDepth;

		transform.position = newWorldPosition;
	}
	//------------------------------------------------------------------------
	protected virtual void OnTouchEnded( TouchEvent evt )
	{
		if ( m_IsTap || m_Basket.IsInDragZone( transform.position ) )
		{
			FlyIntoBasket();
			// Observers receive the drop only after the flight has started, so HarvestState
			// removes an item that is already in the air.
			NotifyObservers( eHarvestableObjectEvent.ON_ITEM_DROPPED_IN_ZONE );
		}
		else
		{
			ReturnToInitialPosition();
		}
	}
	//------------------------------------------------------------------------
	protected void ReturnToInitialPosition()
	{
		Hashtable args = iTween.Hash( 
			"position", m_InitialPosition, 
			"isLocal", true, 
			"time", RETURN_TO_INITIAL_POSITION_TIME);
		iTween.MoveTo( gameObject, args );
	}
	//------------------------------------------------------------------------
	protected void SetTargetPosition()
	{
		// The basket picks a target from this object's box collider; only z is applied now, and x
		// and y are reached by the flight.
		m_TargetPosition = m_Basket.GetTargetPosition(m_BoxCollider);
		Vector3 newPosition = transform.position;
		newPosition.z = m_TargetPosition.z;
		transform.position = newPosition;
	}
	#endregion
}
