/*
 * Touch state for dragging an entity: each move and the release are converted to world points with
 * z fixed at -980 and forwarded to the current DraggableEntity.
 */
using UnityEngine;
using WorldMap.Camera;
using WorldMap.Grid;

namespace WorldMap.Touch
{
	public class EntityDragState : TouchState
	{
		public override  void LateUpdateState()
		{
			base.LateUpdateState();
		}

		public override void OnTouchMove( TouchEvent touchEvent )
		{
			base.OnTouchMove( touchEvent );

			if ( m_TouchContext.CurrentTouchable != null && m_TouchContext.CurrentTouchable.TargetEntity is DraggableEntity )
			{
				Vector3 pos = CameraManager.Instance.Camera.ScreenToWorldPoint( new Vector2( touchEvent.position.x, touchEvent.position.y ) );
				pos.z = -980.0f; //leave this value the same as -980
				( m_TouchContext.CurrentTouchable.TargetEntity as DraggableEntity ).OnTouchMove( pos );
			}
		}

		public override void OnTouchEnded( TouchEvent touchEvent )
		{
			base.OnTouchEnded( touchEvent );

			Vector3 pos = CameraManager.Instance.Camera.ScreenToWorldPoint( new Vector2( touchEvent.position.x, touchEvent.position.y ) );
			pos.z = -980.0f; //leave this value the same as -980

			if ( m_TouchContext.CurrentTouchable != null && m_TouchContext.CurrentTouchable.TargetEntity is DraggableEntity )
			{
				(m_TouchContext.CurrentTouchable.TargetEntity as DraggableEntity).OnTouchEnd( pos );
			}

			// Clearing the touchable and returning to SELECTION_STATE happens even when no
			// draggable received the end.
			m_TouchContext.CurrentTouchable = null;
			m_IsDone = true;
			NextStateID = eStateId.SELECTION_STATE;
		}
	}

}
