/*
 * Default touch state that decides what a new touch means. On touch down it finds the touchable
 * entity under the finger. It may mark a dynamic entity selected, discards any path the entity was
 * following, and picks the entity or camera drag threshold. Releasing over the same touchable
 * counts as a press. Exceeding the threshold hands over to the path state when the entity has a
 * MoveToPoint component, and to camera dragging otherwise. Every frame the camera eases toward the
 * entity being dragged.
 */
using UnityEngine;

namespace WorldMap.Touch
{
	public class SelectionState : TouchState
	{
		#region Statics
		/// <summary>
		/// Fraction of the remaining camera-to-entity distance covered per second.
		/// </summary>
		protected const float CAMERA_SPEED_MODIFIER = 3.0f;
		#endregion

		protected bool m_IsCurrentEntityTouchable;
		protected bool m_IsCurrentEntityMoveable;
		protected WorldMap.Entities.Components.MoveToPoint m_MoveToPoint;
		protected bool m_ShouldMoveCameraToCharacter;
		/// <summary>
		/// Cleared on each touch down and set once a drag starts. The camera follows it while set.
		/// </summary>
		protected WorldMap.Entities.Entity m_TargetEntity;

		public override void OnEnd ()
		{
			base.OnEnd ();
		}

		public override void UpdateState ()
		{
			base.UpdateState ();

			//move the camera to the character if necessary
			if ( ShouldCameraFollowEntity ( m_TargetEntity ) || ( m_TargetEntity != null && m_ShouldMoveCameraToCharacter ) )
			{
				Vector3 camPos = (WorldMap.Camera.CameraManager.Instance.Context as WorldMap.Camera.CameraContext).m_WorldLookAtPosition;
				float distance = Vector2.Distance ( camPos, m_TargetEntity.transform.position);
				// Each frame moves distance × 3 × deltaTime toward the entity, so the approach
				// slows as it closes in. At 1/30 s and a distance of 100, it moves 10 units.
				if ( distance > 0 )
				{

					Vector3 normal = (camPos - m_TargetEntity.transform.position).normalized;

					(WorldMap.Camera.CameraManager.Instance.Context as WorldMap.Camera.CameraContext).m_WorldLookAtPosition -= (normal * distance*CAMERA_SPEED_MODIFIER * Time.deltaTime);
				}
				else
				{
					(WorldMap.Camera.CameraManager.Instance.Context as WorldMap.Camera.CameraContext).m_WorldLookAtPosition = m_TargetEntity.transform.position;
				}
			}
		}

		public override void OnTouchBegan (TouchEvent touchEvent)
		{
			base.OnTouchBegan (touchEvent);

			m_TargetEntity = null;

			Vector3 pos = WorldMap.Camera.CameraManager.Instance.Camera.ScreenToWorldPoint ( new Vector3(touchEvent.position.x, touchEvent.position.y) );
			Entities.Components.Touchable overlappingTap = Entities.EntityManager.Instance.GetOverlappingComponentByType<Entities.Components.Touchable> ( pos );
			
			m_TouchContext.CurrentTouchable = null;
			m_TouchContext.SendThresholdEvent = true;

			// A busy entity is not touchable, unless it is a DynamicEntity whose current state
			// allows touches.
			bool isEntityTouchable = overlappingTap != null ? !overlappingTap.TargetEntity.IsEntityBusy : false;

			//a busy character may still be touchable depending on its current state
			if ( overlappingTap != null && !isEntityTouchable && overlappingTap.TargetEntity is DynamicEntity )
			{
				isEntityTouchable = (overlappingTap.TargetEntity.GetComponent<DynamicEntityContext>().CurrentState as DynamicEntityState).IsEntityTouchable;
			}

			Entities.Components.MoveToPoint moveToPoint = null;
			if (isEntityTouchable)
			{
				m_TouchContext.CurrentTouchable = overlappingTap;
				m_TouchContext.LastTouchable = overlappingTap;

				if (m_TouchContext.CurrentTouchable.TargetEntity is DynamicEntity)
				{
					// Marks a dynamic entity selected as soon as the finger lands on it.
					SetSelectedState();
				}
				
				moveToPoint = m_TouchContext.CurrentTouchable.TargetEntity.GetFirstEntityComponent<Entities.Components.MoveToPoint>();
				if (moveToPoint != null && moveToPoint.TargetPoint != null)
				{
					// The entity's old path goes back to the factory and its target is cleared, so
					// a new drag replaces the old route.
					Path.FactoryManager.Instance.Recycle<Path.Path>(moveToPoint.TargetPoint.ParentPath);
					moveToPoint.TargetPoint = null;
				}
			} 
			
			// The entity drag threshold applies only when dragging would draw a path; other
			// touches use the camera drag threshold.
			m_TouchContext.TouchThreshold = (isEntityTouchable && moveToPoint != null) ? TouchManager.Instance.EntityDragThreshold : TouchManager.Instance.CameraDragThreshold;
		}

		public override void OnTouchEnded (TouchEvent touchEvent)
		{
			base.OnTouchEnded (touchEvent);

			Vector3 pos = WorldMap.Camera.CameraManager.Instance.Camera.ScreenToWorldPoint ( new Vector3(touchEvent.position.x, touchEvent.position.y) );
			Entities.Components.Touchable overlappingTap = Entities.EntityManager.Instance.GetOverlappingComponentByType<Entities.Components.Touchable> ( pos );
			
			// Counts as a press only if the finger lifts over the same touchable it landed on.
			if ( m_TouchContext.CurrentTouchable != null && m_TouchContext.CurrentTouchable == overlappingTap )
			{
				m_TouchContext.CurrentTouchable.OnPressed ( touchEvent );

				if ( m_TouchContext.CurrentTouchable.TargetEntity is DynamicEntity && m_TouchContext.CurrentTouchable.TargetEntity.GetComponent<DynamicEntityContext>().CurrentState is DynamicEntitySelectedState )
				{
					// Ends the selection made at touch down, so a plain tap leaves the entity
					// idle.
					SetUnSelectedState();
				}
			}

			m_TouchContext.CurrentTouchable = null;
			m_IsDone = true;
			// This state restarts itself and waits for the next touch.
			m_NextStateID = eStateId.SELECTION_STATE;
		}

		public override void OnMoveThresholdExceeded ( Vector3 lastWorldPosition, Vector3 newWorldPosition )
		{
			base.OnMoveThresholdExceeded (lastWorldPosition, newWorldPosition);

			bool isTouchableEntity = m_TouchContext.CurrentTouchable != null;
			
			
			//check if the current touchable has a MoveToPoint component
			bool isMoveToPointEntity = isTouchableEntity && m_TouchContext.CurrentTouchable.TargetEntity.GetFirstEntityComponent<Entities.Components.MoveToPoint>();

			m_TargetEntity = m_TouchContext == null || m_TouchContext.CurrentTouchable == null || m_TouchContext.CurrentTouchable.TargetEntity == null ? null : m_TouchContext.CurrentTouchable.TargetEntity;
			
			if ( isMoveToPointEntity )
			{
				(m_TouchContext.GetState(eStateId.PATH_STATE) as PathState).FirstPointPosition = newWorldPosition;

				m_NextStateID = eStateId.PATH_STATE;
			}
			else
			{
				m_NextStateID = eStateId.CAMERADRAG_STATE;
			}

			m_IsDone = true;
				
		}

		protected virtual bool ShouldCameraFollowEntity ( WorldMap.Entities.Entity entity )
		{
			return entity != null;
		}

		protected virtual void SetSelectedState ()
		{
			m_TouchContext.CurrentTouchable.TargetEntity.GetComponent<DynamicEntityContext>().SetCurrentState ( eDynamicEntityStateId.SELECTED_STATE );
		}
		
		protected virtual void SetUnSelectedState ()
		{

			m_TouchContext.CurrentTouchable.TargetEntity.GetComponent<DynamicEntityContext>().SetCurrentState ( eDynamicEntityStateId.IDLE_STATE );
		}
	}
}
