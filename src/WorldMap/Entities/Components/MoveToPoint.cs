/*
 * Walks the target entity from point to point along a linked path, one step per frame in Update,
 * optionally after a start delay. FollowPath or the TargetPoint setter gives it a first point. At
 * each reached point it fires OnPointReached, tells the point the entity arrived and takes the
 * next or previous point by direction. At the end it restarts the delay, calls the path-end
 * handler for followed paths and runs Stop, which recycles the path and clears both points.
 * Pausing freezes both the movement and the delay timer.
 */
using System;
using UnityEngine;
using WorldMap.Path;
using TelraTia.Time;

namespace WorldMap.Entities.Components
{
    public class MoveToPoint : MoveComponent
    {
        public delegate void PathEndReachedHandler();

        // CBs
        public event PointCallback OnPointReached;

        /// <summary>
        /// Set only by FollowPath, and called only when the end is reached while m_IsFollowingPath
        /// is still true.
        /// </summary>
        private event PathEndReachedHandler OnPathEndReached;

        protected Point m_TargetPoint;
        protected Point m_CurrentPoint;
        protected bool m_WaitForPoints = false;
        /// <summary>
        /// Created in Awake from m_DelayMoveTime, so the WaitForPoints setter and Update need Awake
        /// to have run.
        /// </summary>
        private Timer m_DelayTimer;
        /// <summary>
        /// When true, movement starts without waiting for the delay timer.
        /// </summary>
        private bool m_IgnoreDelay = false;
        [SerializeField]
        protected float m_DelayMoveTime = 0.0f;

        private bool m_IsFollowingPath = false;

        #region Accessors
        public Point CurrentPoint { get { return m_CurrentPoint; } set { m_CurrentPoint = value; } }
        /// <summary>
        /// Assigning a target this way marks the movement as not following a path, so no path-end
        /// handler fires for it.
        /// </summary>
        public Point TargetPoint { get { return m_TargetPoint; } set { m_IsFollowingPath = false; m_TargetPoint = value; } }
        public bool WaitForPoints
        {
            get { return m_WaitForPoints; }
            set
            {
                m_WaitForPoints = value;
                // Turning waiting off with no target stops at once. Turning it on starts the delay
                // timer, and the delay is respected only while waiting is on.
                if (m_WaitForPoints == false && m_TargetPoint == null)
                {
                    Stop();
                }
                else if (m_WaitForPoints == true)
                {
                    m_DelayTimer.Start();
                }
                m_IgnoreDelay = !m_WaitForPoints;
            }
        }
        public bool IsFollowingPath { get { return m_IsFollowingPath; } }
        public bool IgnoreDelay { set { m_IgnoreDelay = value; } }
        #endregion

        #region MoveToPoint_Custom
        protected virtual void Awake()
        {
            m_DelayTimer = new Timer(m_DelayMoveTime);
        }

        public void StartMove()
        {
            // Only a moving entity is stopped here; a stopped one is left as it is.
            if (m_IsStopped == false) Stop();
        }

        protected virtual void Update()
        {
            // Returns before the timer update, so pausing also holds the start delay.
            if (PauseManager.Instance.IsPaused || m_PauseMovement) { return; }

            if (m_DelayTimer != null)
            {
                m_DelayTimer.Update();
            }

            if (m_TargetPoint != null)
            {

                if (m_DelayTimer.IsDone || m_IgnoreDelay)
                {
                    // if stopped then change direction and redraw gizmo
                    if (m_IsStopped)
                    {
                        // On the first frame of a move, this flags the entity as moving, marks the
                        // start with a blue gizmo, fires OnEntityStart and turns toward the
                        // target.
                        m_IsStopped = false;
                        GizmoManager.Instance.DrawGizmoDot(m_TargetEntity.transform.position, Color.blue, 10.0f);
                        if (OnEntityStart != null)
                        {
                            OnEntityStart(m_TargetEntity);
                        }

                        UpdateDirection();
                    }

                    // Step length per frame: at speed 150 and a 0.02 s frame the entity moves 3
                    // units.
                    float translation = m_Speed * Time.deltaTime;
                    // MoveTowards never overshoots, so the entity lands exactly on the point and
                    // the zero-distance test below can hold. The Vector2 result sets z to 0.
                    m_TargetEntity.transform.position = Vector2.MoveTowards(m_TargetEntity.transform.position, m_TargetPoint.Position, translation);

                    if (Vector2.Distance(m_TargetEntity.transform.position, m_TargetPoint.Position) == 0.0f)
                    {
                        if (OnPointReached != null)
                        {
                            OnPointReached(m_TargetPoint);
                        }

                        // The next point is read before m_TargetPoint is replaced.
                        Point newTargetPoint = (m_PathDirection == ePathDirection.Forward) ? m_TargetPoint.NextPoint : m_TargetPoint.PreviousPoint;
                        m_CurrentPoint = m_TargetPoint;
                        m_TargetPoint.OnEntityArrived(m_TargetEntity);

                        m_TargetPoint = newTargetPoint;

                        if (m_TargetPoint == null)
                        {
                            // Resets so the next move waits the full delay again.
                            m_IgnoreDelay = false;
                            m_DelayTimer.Restart();
                            //if following a path as soon as the point reaches the last node call its callback
                            if(m_IsFollowingPath && OnPathEndReached != null)
                            {
                                // Runs before Stop, while m_CurrentPoint still holds the last
                                // point.
                                OnPathEndReached();
                            }
                            // Stop runs the base stop, then StopMovement, which recycles the path
                            // via m_CurrentPoint because the target is already null.
                            Stop();
                        }
                        else if (m_TargetPoint != null)
                        {
                            UpdateDirection();
                        }
                    }
                }
            }
        }

        public virtual void StopMovement()
        {
            if (m_TargetPoint != null)
            {
                // Recycles the path that owns the target point, or failing that the path of the
                // last reached point; with both null nothing is recycled.
                FactoryManager.Instance.Recycle<Path.Path>(m_TargetPoint.ParentPath);
            }
            else if (m_CurrentPoint != null)
            {
                FactoryManager.Instance.Recycle<Path.Path>(m_CurrentPoint.ParentPath);
            }

            m_CurrentPoint = null;
            m_TargetPoint = null;
            m_IsStopped = true;
        }

        public virtual void FollowPath(WorldMap.Path.Path path, PathEndReachedHandler onPathEndReached = null)
        {
            // Replaces any earlier handler, null included.
            this.OnPathEndReached = onPathEndReached;
            // Set through the property so the delay timer starts and IgnoreDelay turns off.
            this.WaitForPoints = true;
            m_IsFollowingPath = true;
            // Written to the field directly, because the TargetPoint setter would clear
            // m_IsFollowingPath again.
            m_TargetPoint = path.FirstPoint;
        }

        protected virtual void UpdateDirection()
        {
            Vector3 direction = m_TargetPoint.Position - m_TargetEntity.transform.position;
            direction.Normalize();
            // Angle in degrees from +x: a target straight below gives -90, and one to the right
            // gives 0.
            m_TargetEntity.Direction = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        }

        protected override void Stop()
        {
            base.Stop();
            StopMovement();
            // Cleared after StopMovement so a path that Stop has ended no longer counts as
            // followed.
            m_IsFollowingPath = false;
        }
        #endregion
    }
}
