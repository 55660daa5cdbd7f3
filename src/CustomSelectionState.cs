/*
 * Touch selection state that decides whether a touch becomes an entity drag or a camera drag. A
 * touch starting on a DraggableEntity placed on the garden is forwarded to it and switches to
 * ENTITYDRAG_STATE. Moving past the threshold off that entity, or over a PlantableColliderEntity,
 * switches to CAMERADRAG_STATE. On release, a shown treasure chest tray is served first, then a
 * draggable still under the last recorded position receives the end.
 */
using UnityEngine;
using System;
using WorldMap.Camera;
using WorldMap.Entities.Components;
using WorldMap.Entities;
using WorldMap.Grid;
using WorldMap.Touch;
using WorldMap.Utils;

public class CustomSelectionState : SelectionState
{
	private Vector2 m_LastPosition;
	private float m_LastTouchTime;
	private float m_AccumulatedUpDistance;		// the most distance that the touch has hit the up direction

	protected override void Awake()
	{
		base.Awake();
	}

	public override void UpdateState()
	{
		base.UpdateState();
	}

	protected override bool ShouldCameraFollowEntity( Entity entity )
	{
		// Uses is, so subclasses of TappableEntity or DraggableEntity are also excluded from
		// camera following.
		return ( entity != null && !( entity is TappableEntity ) && !( entity is DraggableEntity ) );
	}

	public override void OnTouchBegan( TouchEvent touchEvent )
	{
		base.OnTouchBegan( touchEvent );

		Vector2 pos = CameraManager.Instance.Camera.ScreenToWorldPoint( new Vector2( touchEvent.position.x, touchEvent.position.y ) );
		if ( m_TouchContext.CurrentTouchable != null && m_TouchContext.CurrentTouchable.TargetEntity != null )
		{
			m_LastPosition = pos;
			m_LastTouchTime = Time.time;
			m_AccumulatedUpDistance = 0.0f;

			if ( m_TouchContext.CurrentTouchable.TargetEntity is DraggableEntity )
			{
				var draggable = m_TouchContext.CurrentTouchable.TargetEntity as DraggableEntity;
				if ( draggable.IsPlacedOnGarden )
				{
					draggable.OnTouchBegan( pos );
					m_NextStateID = WorldMap.Touch.eStateId.ENTITYDRAG_STATE;
					m_IsDone = true;
				}
			}
		}
	}

	public override void OnTouchMove( TouchEvent touchEvent )
	{
		Vector2 pos = CameraManager.Instance.Camera.ScreenToWorldPoint( new Vector2( touchEvent.position.x, touchEvent.position.y ) );

		float timeNow = Time.time;
		m_LastPosition = pos;
		// OnTouchEnded checks overlap at this last recorded position, not at the release point.
		m_LastTouchTime = timeNow;

		base.OnTouchMove( touchEvent );
	}

	public override void OnTouchEnded( TouchEvent touchEvent )
	{
		if ( !SingletonComponent<TreasureChestManager>.Instance.TreasureChestTrayPanel.IsHidden )
		{
			// A handled locked-item tap returns before base.OnTouchEnded runs; otherwise the tray
			// is toggled and processing continues.
			if (SingletonComponent<TreasureChestManager>.Instance.HandleLockedItemGroundTapped())
				return;
			else
				SingletonComponent<TreasureChestManager>.Instance.ToggleTray();
		}

		if (m_TouchContext.CurrentTouchable != null && m_TouchContext.CurrentTouchable.TargetEntity is DraggableEntity )
		{
			// Double-check that touchable hasn't changed
			if (IsTouchOverDraggableEntity(m_LastPosition))
			{
				Vector2 pos = CameraManager.Instance.Camera.ScreenToWorldPoint( new Vector2( touchEvent.position.x, touchEvent.position.y ) );
				var draggable = m_TouchContext.CurrentTouchable.TargetEntity as DraggableEntity;
				draggable.OnTouchEnd( pos );
			}
		}
		base.OnTouchEnded(touchEvent);
	}

	public override void OnMoveThresholdExceeded(Vector3 lastWorldPosition, Vector3 newWorldPosition)
	{
		// When CurrentTouchable is null the overlap test is false, so the right side, which reads
		// it, is never evaluated.
		if (!IsTouchOverDraggableEntity(newWorldPosition) || m_TouchContext.CurrentTouchable.TargetEntity is PlantableColliderEntity)
		{
			// The guard keeps an already chosen next state, such as ENTITYDRAG_STATE, from being
			// overwritten.
			if(!m_IsDone)
			{
				m_NextStateID = WorldMap.Touch.eStateId.CAMERADRAG_STATE;
				m_IsDone = true;
			}
		}
	}

	private bool IsTouchOverDraggableEntity(Vector3 worldPosition)
	{
		var touchable = EntityManager.Instance.GetOverlappingComponentByType<Touchable>(worldPosition);
		return (m_TouchContext.CurrentTouchable != null && m_TouchContext.CurrentTouchable == touchable);
	}
}
