/*
 * Lets the player draw a walking path for the touched entity by dragging, leaving pooled footprint
 * objects along it. OnBegin starts the entity's MoveToPoint waiting for points and seeds a path
 * from the entity to FirstPointPosition. Each OnMoveThresholdExceeded extends the path, either by
 * filling the gap directly or by falling back to a grid path search. It then smooths the tail and
 * rebuilds every footprint. While the finger is near a screen edge, UpdateState pans the camera.
 * OnTouchEnded adds one closing point and finishes, and OnEnd hands the path over to
 * auto-deletion.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WorldMap.Touch
{
	public class PathState : TouchState
	{

		#region Statics
		#endregion

		#region Inspector Fields
		/// <summary>
		/// Applied to each AlriLix component of a footprint, including inactive children, whether
		/// it is new or reused from the pool.
		/// </summary>
		[SerializeField]protected Color m_FootStepColor = Color.white;

		[SerializeField]protected GameObject m_FootStepPrefab;
		/// <summary>
		/// Minimum spacing between footprints, in the same units as path point positions; also the
		/// segment spacing passed to RebuildSegment.
		/// </summary>
		[SerializeField]protected float m_FootStepInterval = 50.0f;
		/// <summary>
		/// Fraction of the screen width or height that counts as an edge zone. With 0.2 on a
		/// 1000-pixel-wide screen, touches left of 200 or right of 800 pan the camera.
		/// </summary>
		[SerializeField]protected float m_MoveCameraZoneSizePercent = 0.2f;
		[SerializeField]protected float m_MoveCameraSpeed = 100.0f;
		/// <summary>
		/// Once the path holds more points than this, the mover's delay is ignored. While it holds
		/// fewer, edge panning stays active. At exactly this count, neither happens.
		/// </summary>
		[SerializeField]protected int m_IgnorePathAfter = 20;

		/// <summary>
		/// Number of trailing points re-smoothed after each drag step.
		/// </summary>
		[SerializeField]protected int m_PointsToSmooth = 7;

		#endregion
		#region Protected Fields
		/// <summary>
		/// The most recently placed footprint, used to keep the next one at least
		/// m_FootStepInterval away.
		/// </summary>
		protected GameObject m_LastFootStepObject;

		//path building variables
		protected WorldMap.Path.Path m_CurrentPath;
		/// <summary>
		/// Set by SelectionState just before it switches here, because OnBegin reads it.
		/// </summary>
		protected Vector3 m_FirstPointPosition;

		//moving variables
		protected WorldMap.Entities.Components.MoveToPoint m_MoveToPoint;
		#endregion

		/// <summary>
		/// Footprints currently shown. Recycled ones sit inactive in m_FootStepPool until
		/// GetFootStep reuses them.
		/// </summary>
		private List<Transform> m_FootSteps = new List<Transform>();
		private List<Transform> m_FootStepPool = new List<Transform>();

		/// <summary>
		/// Screen-pixel position of the latest move event. It drives edge panning only while
		/// m_IsTouched is set.
		/// </summary>
		Vector2 m_CurrentTouchPos;
		bool m_IsTouched;

		#region Accessors
		public Vector3 FirstPointPosition
		{
			get { return m_FirstPointPosition; }
			set { m_FirstPointPosition = value; }
		}

		public Color FootStepColor
		{
			get { return m_FootStepColor; }
			set { m_FootStepColor = value; }
		}
		#endregion

		protected override void Start ()
		{
			base.Start ();

			// Once m_IsDone is set, control returns to selection.
			m_NextStateID = eStateId.SELECTION_STATE;
		}

		public override void OnBegin ()
		{
			base.OnBegin ();

			// Clears the camera context's state so that only this state moves the camera during
			// drawing.
			WorldMap.Camera.CameraManager.Instance.Context.SetCurrentState(null);

			// Turns on threshold events, which deliver the drag steps to OnMoveThresholdExceeded.
			m_TouchContext.SendThresholdEvent = true;

			//get and activate the current target's MoveToPoint component
			m_MoveToPoint = m_TouchContext.CurrentTouchable.TargetEntity.GetFirstEntityComponent<WorldMap.Entities.Components.MoveToPoint>();
			// The path starts with AutoDeletePath off so it survives while being drawn;
			// FinalizeAutoDeletePathState turns it on when the state ends.
			m_MoveToPoint.WaitForPoints = true;
			m_MoveToPoint.StartMove();

			m_CurrentPath = WorldMap.Path.PathBuilder.GetNewPath();
			m_CurrentPath.AutoDeletePoints = true;
			m_CurrentPath.AutoDeletePath = false;
			m_CurrentPath.AddPoint ( WorldMap.Path.PathBuilder.GetNewPoint (m_TouchContext.CurrentTouchable.TargetEntity.transform.position)  );
			// The first point sits on the entity itself. Points are then filled up to the drag
			// position that triggered this state.
			WorldMap.Path.PathBuilder.FillSpaceWithPoints ( m_TouchContext.CurrentTouchable.TargetEntity.transform.position, m_FirstPointPosition, ref m_CurrentPath, OnTryAddPoint);
			m_MoveToPoint.TargetPoint = m_CurrentPath.FirstPoint;
		}


		public override void OnEnd ()
		{
			base.OnEnd ();

			if (m_MoveToPoint != null)
			{
				m_MoveToPoint.WaitForPoints = false;
				m_MoveToPoint = null;
			}

			m_FootSteps.Clear();

			FinalizeAutoDeletePathState ();

			// Drops any remaining touches so that the next state starts from a fresh touch.
			global::TouchManager.Instance.CancelAllTouches();

		}

		public override void UpdateState ()
		{
			base.UpdateState ();

			// IgnoreDelay is only ever set to true here; nothing in this class sets it back to
			// false.
			if ( m_CurrentPath != null && m_CurrentPath.Points != null && m_CurrentPath.Points.Count > m_IgnorePathAfter )
			{
				m_MoveToPoint.IgnoreDelay = true;
			}

			if ( m_IsTouched && m_CurrentPath != null && m_CurrentPath.Points != null && m_CurrentPath.Points.Count < m_IgnorePathAfter )
			{

				// Each axis pans at most one way per frame, by m_MoveCameraSpeed × deltaTime. At
				// 100 and 1/30 s, that is about 3.3 units.
				if ( m_CurrentTouchPos.x > Screen.width - Screen.width*m_MoveCameraZoneSizePercent)
				{
					(WorldMap.Camera.CameraManager.Instance.Context as Camera.CameraContext).m_WorldLookAtPosition += (new Vector3( m_MoveCameraSpeed,0,0) * Time.deltaTime);
				}
				else if ( m_CurrentTouchPos.x < Screen.width * m_MoveCameraZoneSizePercent)
				{
					(WorldMap.Camera.CameraManager.Instance.Context as Camera.CameraContext).m_WorldLookAtPosition -= (new Vector3( m_MoveCameraSpeed,0,0) * Time.deltaTime);
				}

				if ( m_CurrentTouchPos.y > Screen.height - Screen.height*m_MoveCameraZoneSizePercent)
				{
					(WorldMap.Camera.CameraManager.Instance.Context as Camera.CameraContext).m_WorldLookAtPosition += (new Vector3( 0,m_MoveCameraSpeed,0) * Time.deltaTime);
				}
				else if ( m_CurrentTouchPos.y < Screen.height * m_MoveCameraZoneSizePercent)
				{
					(WorldMap.Camera.CameraManager.Instance.Context as Camera.CameraContext).m_WorldLookAtPosition -= (new Vector3( 0,m_MoveCameraSpeed,0) * Time.deltaTime);
				}

			}

		}

		public override void OnTouchMove (TouchEvent touchEvent)
		{
			base.OnTouchMove (touchEvent);

			m_IsTouched = true;
			m_CurrentTouchPos = touchEvent.position;
		}

		public override void OnMoveThresholdExceeded ( Vector3 lastWorldPosition, Vector3 newWorldPosition )
		{
			base.OnMoveThresholdExceeded (lastWorldPosition, newWorldPosition);

			// Returns how many points were created between the previous and the new drag position.
			int createdCount = WorldMap.Path.PathBuilder.FillSpaceWithPoints ( lastWorldPosition, newWorldPosition, ref m_CurrentPath, OnTryAddPoint);

			//if we couldn't create any points, build an A* path
			if ( createdCount == 0 )
			{
				// The search starts from the path's end, or from the entity when auto-deletion has
				// emptied the path.
				Vector3 startPos = m_CurrentPath.Points.Count > 0 ? m_CurrentPath.LastPoint.Position : m_TouchContext.CurrentTouchable.TargetEntity.transform.position;

				Grid.GridNode startNode = Grid.GridManager.Instance.FindClosestNode ( ToVector2(startPos), false );
				Grid.GridNode finishNode = Grid.GridManager.Instance.FindClosestNode( ToVector2(newWorldPosition), false );

				if ( startNode != null && finishNode != null )
				{
					Grid.GridPath path = Grid.GridManager.Instance.FindPath ( startNode, finishNode,  string.Empty );
					// A path of fewer than two nodes gives no segment to add.
					if ( path != null && path.NodeCount >= 2 )
					{
						WorldMap.Path.Path thisPath = path.BuildPath( true );
						if ( thisPath.Points.Count > 0 )
						{
							thisPath.SmoothPath();
							// Once appended, the temporary path is cleaned up and checked for
							// deletion, so only m_CurrentPath keeps the route.
							m_CurrentPath.AppendPath( thisPath, true );


							thisPath.CleanUp();
							thisPath.CheckAutoDeletePath();
						}
					}
				}
			}
			else
			{
				if ( m_MoveToPoint != null && m_CurrentPath != null && m_CurrentPath.Points.Count > 0 )
				{
					m_MoveToPoint.TargetPoint = m_CurrentPath.FirstPoint;
				}
			}

						if ( m_CurrentPath != null && m_CurrentPath.Points != null && m_CurrentPath.Points.Count > m_PointsToSmooth )
						{
							// Example: 12 points with m_PointsToSmooth at 7 gives start = 5.
							// Points 5 to 11 are smoothed and then respaced at m_FootStepInterval.
							int start = m_CurrentPath.Points.Count - m_PointsToSmooth;
							m_CurrentPath.SmoothPath (start);

							m_CurrentPath.RebuildSegment( start, m_FootStepInterval );

						}

						// Called with the default index 0, so every footprint is recycled and
						// rebuilt from the whole path on each drag step.
						PositionFootSteps();
		}

		public override void OnTouchEnded (TouchEvent touchEvent)
		{
			base.OnTouchEnded (touchEvent);

			//add one at the cursor to make the path flush with the player's finger
			if ( m_LastFootStepObject != null && m_CurrentPath != null && m_CurrentPath.LastPoint != null )
			{
				float dist = Vector2.Distance(m_LastFootStepObject.transform.position, m_CurrentPath.LastPoint.Position);

				if ( dist > 0.0f )
				{
					Vector2 dest = (Vector2)(m_CurrentPath.LastPoint.Position - m_LastFootStepObject.transform.position);
					// The loop steps outward from the last point by 5 units at a time, along the
					// line from the last footprint. With an interval of 50 and dist 20, subtract
					// goes from 25 to 30, which puts the point exactly 50 from the footprint.
					// Since that is not beyond the interval, it goes on to 35, giving 55.
					float subtract = m_FootStepInterval - dist - 5;

					Vector3 newPoint;
					do
					{
						subtract = subtract + 5;
						newPoint = m_CurrentPath.LastPoint.Position + new Vector3(dest.normalized.x*subtract, dest.normalized.y*subtract);
					}
					while( Vector2.Distance(m_LastFootStepObject.transform.position, newPoint) <= m_FootStepInterval );

					WorldMap.Path.PathBuilder.TryAddPoint( newPoint, ref m_CurrentPath, OnTryAddPoint );
				}
			}

			m_IsTouched = false;
			// The state then ends and m_NextStateID leads back to selection.
			m_IsDone = true;
		}

		protected virtual void OnTryAddPoint ( bool success, WorldMap.Path.Path currentPath )
		{
			if ( success )
			{
			}
		}

		protected virtual void FinalizeAutoDeletePathState ()
		{
			if ( m_CurrentPath != null )
			{
				m_CurrentPath.AutoDeletePath = true;
				m_CurrentPath.CheckAutoDeletePath();
			}
		}

		protected virtual bool AddFootstep ( Path.Point point )
		{
			// A footprint is placed at the previous point, so a point without a predecessor gets
			// none.
			if ( point == null || point.PreviousPoint == null)
				return false;

			if ( m_LastFootStepObject != null )
			{
				
				//if the distance from the last footstep to the new point is greater than step distance, add a new step
				if ( Vector2.Distance ( m_LastFootStepObject.transform.position, point.Position) < m_FootStepInterval )
				{
					return false;
				}
			}

			//create the footstep gameobject
			Vector3 dirVector = point.PreviousPoint.Position - point.Position;
			dirVector.Normalize();
			
			// The footprint faces from the point back toward its predecessor. A predecessor
			// directly to the left gives (-1,0), which is 180°, and so a z rotation of 90°.
			float angle = ( Mathf.Atan2 ( dirVector.y, dirVector.x) * Mathf.Rad2Deg);
			
			
			GameObject footStepObject = GetFootStep ();
			footStepObject.transform.rotation = Quaternion.Euler (0, 0, angle - 90);
			footStepObject.transform.position = point.PreviousPoint.Position;
			footStepObject.transform.parent = transform;
			
			//add the new footstep to the list
			m_FootSteps.Add(footStepObject.transform );

			//setup the footstep to remove itself from the list and recycle itself when the path is cleaned up

			point.ResetOnCleanUp();
			// When the path cleans this point up, its footprint leaves the visible list and
			// returns to the pool.
			point.OnCleanUp += (object sender, System.EventArgs e) =>
			{
				m_FootSteps.Remove( footStepObject.transform );
				RecycleFootprint( footStepObject.transform );
			};
			
			RepositionFootPrintDepth ( footStepObject );

			m_LastFootStepObject = footStepObject;

			return true;
		}

		protected virtual void RepositionFootPrintDepth ( GameObject stepObject )
		{
			Vector3 pos = stepObject.transform.position;
			// Depth follows height on the map. With a map height of 1000, y = 200 gives z = 700,
			// so footprints higher up the map get larger z.
			pos.z = pos.y + WorldMapManager.Instance.WorldMapSize.height / 2.0f;
			stepObject.transform.position = pos;
		}

		protected virtual void PositionFootSteps ( int startIndex = 0 )
		{
			for ( int i = startIndex; i < m_FootSteps.Count; i++ )
			{
				if ( m_FootSteps[i] != null )
				{
                    RecycleFootprint(m_FootSteps[i]);
				}
			}
			
			// The list is emptied and m_LastFootStepObject cleared so that spacing is measured
			// only against footprints placed in this pass.
			m_FootSteps.Clear();
			// Spacing starts afresh: the last footprint was recycled above.
			m_LastFootStepObject = null;
			
			for ( int i = startIndex; i < m_CurrentPath.Points.Count; i++ )
			{
				if ( m_CurrentPath.Points[i] != null )
				{
					// Its old footprint was recycled above, so a point that gets none now keeps
					// no handler that would recycle another point's footprint.
					m_CurrentPath.Points[i].ResetOnCleanUp();
					AddFootstep ( m_CurrentPath.Points[i] );
				}
			}


		}

		protected GameObject GetFootStep()
		{
			// Reuses the oldest pooled footprint first and reactivates it. Only an empty pool
			// makes a new instance from m_FootStepPrefab.
			if (m_FootStepPool.Count > 0)
			{
				GameObject instance = m_FootStepPool[0].gameObject;
				m_FootStepPool.RemoveAt(0);
				instance.SetActive(true);

				foreach (AlriLix renderer in instance.GetComponentsInChildren<AlriLix>(true))
				{
					renderer.color = m_FootStepColor;
				}

				return instance;
			}
			
			GameObject obj = GameObject.Instantiate(m_FootStepPrefab);

			foreach (AlriLix renderer in obj.GetComponentsInChildren<AlriLix>(true))
			{
				renderer.color = m_FootStepColor;
			}
			
			return obj;
		}

		/// <summary>
		/// Drops z, leaving the map plane used for grid lookups.
		/// </summary>
		public Vector2 ToVector2 ( Vector3 vec )
		{
			return new Vector2 ( vec.x, vec.y );
		}
		private void RecycleFootprint( Transform footprint )
		{
			// Null entries are skipped, so the pool never holds a null.
			if (footprint != null)
			{
				footprint.gameObject.SetActive(false);
				m_FootStepPool.Add(footprint);
			}
		}
	}
}
