/*
 * Represents one node of a path in a doubly linked chain, and owns the dot and line gizmos that
 * show it. Setting NextPoint redraws a gray line from this point's current position to the next
 * one. Position changes made later do not move the gizmos. OnEntityArrived shows a brief green dot
 * and raises OnPointReached, which Path uses to auto-delete reached points. CleanUp fires
 * OnCleanUp, then clears handlers, links and gizmos, so a pooled point starts empty on reuse.
 */
using BRADALIN.Factory;
using UnityEngine;
using System;
using WorldMap.Entities;

namespace WorldMap.Path
{
    public class Point : IRecyclable
    {
        /// <summary>
        /// Path subscribes AutoDeletePoint here when AutoDeletePoints is on, and unsubscribes it
        /// before removing the point.
        /// </summary>
        public event PointCallback OnPointReached;
        public event EventHandler OnCleanUp;

        protected Vector3 m_Position;
        protected Point m_NextPoint;
        protected Point m_PreviousPoint;
        protected Path m_ParentPath;
        protected Gizmo m_Gizmo;
        /// <summary>
        /// Line to NextPoint, separate from the dot in m_Gizmo.
        /// </summary>
        protected Gizmo m_GizmoLine;


        /**************** Public Members ****************/
        public Point() { }

        public Point(float x, float y)
        {
            Position = new Vector3(x, y);
        }

        public Vector3 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        public Point NextPoint
        {
            get { return m_NextPoint; }
            // Only a non-null value replaces the line. Assigning null leaves m_GizmoLine as it is
            // until the next non-null value or CleanUp.
            set
            {
                m_NextPoint = value;
                if (m_NextPoint != null)
                {
                    if (m_GizmoLine != null)
                    {
                        m_GizmoLine.DestroyGizmo();
                    }
                    m_GizmoLine = GizmoManager.Instance.DrawGizmoLine(Position, m_NextPoint.Position, Color.gray);
                }
            }
        }

        public Point PreviousPoint
        {
            get { return m_PreviousPoint; }
            set { m_PreviousPoint = value; }
        }

        public Path ParentPath
        {
            get { return m_ParentPath; }
            set { m_ParentPath = value; }
        }

        public Gizmo Gizmo
        {
            get
            {
                return m_Gizmo;
            }
            // Replacing the dot destroys the previous one, so a point holds at most one dot gizmo.
            set
            {
                if (m_Gizmo != null)
                {
                    m_Gizmo.DestroyGizmo();
                }
                m_Gizmo = value;
            }
        }


        /// <summary>
        /// OnCleanUp is raised before the events are nulled, so subscribers see the point while it
        /// is still linked and still has its gizmos.
        /// </summary>
        public void CleanUp()
        {
            if (OnCleanUp != null)
            {
                OnCleanUp(this, null);
            }
            OnCleanUp = null;
            OnPointReached = null;

            m_NextPoint = null;
            m_ParentPath = null;
            m_PreviousPoint = null;

            if (m_Gizmo != null)
            {
                m_Gizmo.DestroyGizmo();
                m_Gizmo = null;
            }

            if (m_GizmoLine != null)
            {
                m_GizmoLine.DestroyGizmo();
                m_GizmoLine = null;
            }
        }

        /// <summary>
        /// The old dot fades over 0.5 seconds while a larger green dot is drawn in its place.
        /// Handlers run last and may recycle this point.
        /// </summary>
        public void OnEntityArrived(Entity entity)
        {
            if (m_Gizmo != null)
            {
                m_Gizmo.Hide(0.5f);
            }

            GizmoManager.Instance.DrawGizmoDot(Position, Color.green, 7f, true, 0.5f);

            if (OnPointReached != null)
            {
                OnPointReached(this);
            }
        }

        /// <summary>
        /// Drops every OnCleanUp subscriber without raising the event.
        /// </summary>
        public void ResetOnCleanUp()
        {
            OnCleanUp = null;
        }

    }
}
