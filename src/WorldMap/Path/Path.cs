/*
 * Keeps an ordered list of pooled points that are also doubly linked through NextPoint and
 * PreviousPoint, and hands points and the path itself back to FactoryManager when they are no
 * longer needed. AddPoint is the single entry for growing the path: it links the new tail and,
 * when AutoDeletePoints is set, subscribes to the point's reach event. Reaching that point then
 * removes and recycles it, and the path recycles itself once it is empty if AutoDeletePath is set.
 * SmoothPath drops intermediate points wherever a straight line is walkable, and RebuildPath
 * resamples the route at even spacing into a new path. RebuildSegment chains cut, smooth, resample
 * and append. Walkability is tested against SolidObject overlaps and the map bounds.
 */
using BRADALIN.Factory;
using System.Collections.Generic;
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Entities.Components;

namespace WorldMap.Path
{
    public class Path : IRecyclable
    {
        /// <summary>
        /// Index order matches the NextPoint chain, because points are only appended through
        /// AddPoint and removed in place.
        /// </summary>
        protected List<Point> m_Points = new List<Point>();
        protected bool m_AutoDeletePoints;
        protected bool m_AutoDeletePath;
        /// <summary>
        /// White dot marking where the first point was added. It is drawn once while null, and
        /// destroyed and nulled again by CleanUp.
        /// </summary>
        protected Gizmo m_Gizmo;

        public Path() { }


        /**************** Public Members ****************/
        public List<Point> Points
        {
            get { return m_Points; }
            set { m_Points = value; }
        }

        public bool AutoDeletePoints
        {
            get { return m_AutoDeletePoints; }
            set { m_AutoDeletePoints = value; }
        }

        public bool AutoDeletePath
        {
            get { return m_AutoDeletePath; }
            set { m_AutoDeletePath = value; }
        }

        public Point FirstPoint
        {
            get
            {
                if (m_Points == null || m_Points.Count == 0)
                {
                    return null;
                }

                return m_Points[0];
            }
        }

        public Point LastPoint
        {
			get
			{
				if (m_Points == null || m_Points.Count == 0)
				{
					return null;
				}

				return m_Points[m_Points.Count - 1];
			}
        }

        /// <summary>
        /// LastPoint is read before the Add, so it is still the previous tail when the new point is
        /// linked to it. Example: with [P0, P1], adding P2 sets P1.NextPoint = P2 and
        /// P2.PreviousPoint = P1.
        /// </summary>
        public void AddPoint(Point point)
        {
            if (LastPoint != null)
            {
                LastPoint.NextPoint = point;
                point.PreviousPoint = LastPoint;
            }

            point.ParentPath = this;
            m_Points.Add(point);

            // The subscription only happens at add time, so changing AutoDeletePoints later does
            // not affect points already in the path.
            if (m_AutoDeletePoints)
            {
                point.OnPointReached += AutoDeletePoint;
            }

            if (m_Gizmo == null)
            {
                m_Gizmo = GizmoManager.Instance.DrawGizmoDot(point.Position, Color.white, 5, false);
            }
        }

        /// <summary>
        /// The source points are not moved. A fresh point is created for each position, so this
        /// path and the source never share Point objects.
        /// </summary>
        public void AppendPath(Path path, bool recyclePath = true)
        {
            for (int i = 0; i < path.Points.Count; i++)
            {
                AddPoint(PathBuilder.GetNewPoint(path.Points[i].Position));
            }

            // Once its positions are copied, the source's points are recycled. If the source has
            // AutoDeletePath set, its now empty list makes it recycle itself too.
            if (recyclePath)
            {
                path.CleanUp();
                path.CheckAutoDeletePath();
            }
        }

        /// <summary>
        /// Recycles every point and the path's dot but leaves the path object alive, so a reused
        /// path draws a new dot for its first point.
        /// </summary>
        public void CleanUp()
        {
            foreach (var point in m_Points)
            {
                FactoryManager.Instance.Recycle<Point>(point);
            }

            if (m_Gizmo != null)
            {
                m_Gizmo.DestroyGizmo();
                m_Gizmo = null;
            }

            m_Points.Clear();
        }

        /// <summary>
        /// The path returns itself to the pool only when both conditions hold. Callers should not
        /// use the path after this if AutoDeletePath is set.
        /// </summary>
        public virtual void CheckAutoDeletePath()
        {
            if (m_AutoDeletePath && (m_Points.Count == 0))
            {
                FactoryManager.Instance.Recycle<Path>(this);
            }
        }

        /// <summary>
        /// The loop greedily tries to link A straight to the point after B. Example: A, B, C with C
        /// 40 units from A, and the line clear. Then B is unlinked, unsubscribed, removed and
        /// recycled, and C becomes the new B. Otherwise A advances to B. A startIndex that leaves
        /// fewer than two points after it falls back to the first point.
        /// </summary>
        public virtual void SmoothPath(int startIndex = 0)
        {
            var A = FirstPoint;
            if (m_Points != null && m_Points.Count >= (startIndex + 2))
            {
                A = m_Points[startIndex];
            }

            var B = (A != null && A.NextPoint != null) ? A.NextPoint : null;
            if ((A == null) || (B == null) || (B.NextPoint == null))
            {
                return;
            }

            int deletedPoints = 0;
            while (A != null && B != null && B.NextPoint != null)
            {
                float distance = Vector2.Distance(A.Position, B.NextPoint.Position);
                // Precision is one sample per 10 units. Shortcuts of 100 units or more are never
                // taken, even when clear.
                float pointDistanceThreshold = 10f;
                float overallDistance = 100f;

                // Example: a distance of 25 gives precision 3, so IsWalkable samples k = 0, 0.25,
                // 0.5 and 0.75.
                int precision = Mathf.CeilToInt(distance / pointDistanceThreshold);
                if (IsWalkable(A, B.NextPoint, precision) && distance < overallDistance)
                {
                    // Remove Point B from path
                    A.NextPoint = B.NextPoint;
                    A.NextPoint.PreviousPoint = A;
                    B.ParentPath = null;
                    B.OnPointReached -= AutoDeletePoint;
                    m_Points.Remove(B);
                    FactoryManager.Instance.Recycle<Point>(B);

                    // Set next B point
                    B = A.NextPoint;

                    // Updated deleted points count
                    deletedPoints += 1;
                }
                else
                {
                    A = B;
                    B = A.NextPoint;
                }
            }
        }

        /// <summary>
        /// Points from startIndex on are replaced by a smoothed, evenly resampled copy. The
        /// temporary paths are recycled by RebuildPath and AppendPath along the way.
        /// </summary>
        public virtual void RebuildSegment(int startIndex, float distanceBetweenPoints)
        {
            Path path = CutPathSegment(startIndex);
            path.SmoothPath(0);
            path = path.RebuildPath(distanceBetweenPoints);
            AppendPath(path);
        }

        public Path RebuildPath(float distanceBetweenPoints)
        {
            Path rebuiltPath = PathBuilder.GetNewPath();
            // Example: length 95 with spacing 10 gives numPoints 10 and a step of 0.1. The first
            // target is 9.5 units along the path, then 19, and so on, while totalPointDistance
            // stays below 1.
            int numPoints = Mathf.CeilToInt(GetPathLength() / distanceBetweenPoints);
            float percentBetweenPoints = 1f / numPoints;

            if (FirstPoint != null)
            {
                rebuiltPath.AddPoint(PathBuilder.GetNewPoint(FirstPoint.Position));
            }

            float totalPointDistance = percentBetweenPoints;
            float searchTotal = 0f;
            Point searchPoint = FirstPoint;
            float pointToFind;
            float totalPathLength = GetPathLength();
            System.DateTime startTime = System.DateTime.Now;

            // searchPoint walks segment by segment, adding up searchTotal. When a target falls
            // inside the current segment, a point is lerped at the target's fraction of that
            // segment and the target advances.
            do
            {
                // Guard against an endless loop, measured in real time.
                if ((System.DateTime.Now - startTime).TotalSeconds > 2f)
                {
                    Debug.LogWarning("Rebuild Loop time exceeded 2 seconds!");
                    break;
                }

                // The point to find is the percentage of the path
                pointToFind = totalPathLength * totalPointDistance;

                if (searchPoint == null || searchPoint.NextPoint == null)
                {
                    continue;
                }

                // Distance between points
                float distanceB2L = Vector2.Distance(searchPoint.Position, searchPoint.NextPoint.Position);

                // Point is further away on the path
                if (pointToFind > searchTotal + distanceB2L)
                {
                    searchTotal += distanceB2L;
                    searchPoint = searchPoint.NextPoint;
                }
                // Point to find is in between points
                else if (pointToFind <= (searchTotal + distanceB2L) && pointToFind > searchTotal)
                {
                    // Example: searchTotal 20, target 28, segment length 16 gives a remainder of 8
                    // and percent 0.5, so the new point is at the segment midpoint.
                    float pointToFindInSearch = pointToFind - searchTotal;
                    float percent = pointToFindInSearch / distanceB2L;

                    rebuiltPath.AddPoint(PathBuilder.GetNewPoint(Vector3.Lerp(searchPoint.Position, searchPoint.NextPoint.Position, percent)));
                    totalPointDistance += percentBetweenPoints;
    			}
                else
                {
                    Debug.LogError(string.Format("Path: GetPointAtPercent\nPoint To Find: {0}\nSearch Total: {1}\nST+CDB: {2}", pointToFind, searchTotal, searchTotal + distanceB2L));
                }
            } while (searchTotal < pointToFind && searchPoint != null && totalPointDistance < 1f);

            if (LastPoint != null)
            {
                rebuiltPath.AddPoint(PathBuilder.GetNewPoint(LastPoint.Position));
            }
            
            // The source path is emptied and possibly recycled after resampling, so only the
            // returned path remains usable.
            CleanUp();
            CheckAutoDeletePath();
            return rebuiltPath;
        }

        /// <summary>
        /// Sums straight-line XY distances between consecutive list entries. Fewer than two points
        /// gives 0.
        /// </summary>
        public float GetPathLength()
        {
            if (m_Points == null || m_Points.Count < 2)
            {
                return 0f;
            }

            if (m_Points.Count == 2)
            {
                return Vector2.Distance(m_Points[0].Position, m_Points[1].Position);
            }

            float length = 0f;
            for (int i = 0; i < m_Points.Count - 1; i++)
            {
                length += Vector2.Distance(m_Points[i].Position, m_Points[i + 1].Position);
            }
            return length;
        }

        /*Draws a straight line from p1 to p2 checking along the way to see if you hit an obstruction.*/
        protected virtual bool IsWalkable(Point p1, Point p2, int precision = 1)
        {
            // k runs in steps of 1 / (precision + 1) from 0 up to but not including 1, so p2
            // itself is not sampled.
            for (float k = 0; k < 1; k += 1f / (precision + 1))
            {
                Vector3 pos = Vector3.Lerp(p1.Position, p2.Position, k);
                if (!IsPositionWalkable(pos))
                {
                    return false;
                }
            }

            return true;
        }

        /*Checks that no solid object overlaps the given position and that the position lies inside the map.*/
        protected bool IsPositionWalkable(Vector3 position)
        {
            return EntityManager.Instance.GetOverlappingComponentByType<SolidObject>(position) == null && WorldMapManager.Instance.IsPositionInMap(position);
        }

        /// <summary>
        /// Raised through Point.OnPointReached. Removing the point from the list before recycling
        /// it means the emptiness check right after sees the current count.
        /// </summary>
        protected virtual void AutoDeletePoint(Point point)
        {
            point.OnPointReached -= AutoDeletePoint;
            m_Points.Remove(point);
            FactoryManager.Instance.Recycle<Point>(point);

            // Check to see if the path should be auto deleted
            CheckAutoDeletePath();
        }

        /// <summary>
        /// Builds a new pooled path from fresh copies of the positions from startIndex to the end.
        /// This path is not modified.
        /// </summary>
        protected virtual Path GetPathSegment(int startIndex)
        {
            Path path = PathBuilder.GetNewPath();
            for (int i = startIndex; i < m_Points.Count; i++)
            {
                path.AddPoint(PathBuilder.GetNewPoint(m_Points[i].Position));
            }
            return path;
        }

        protected virtual void DeletePathSegment(int startIndex)
        {
            // The loop runs from the tail backward, so each removal by AutoDeletePoint leaves the
            // indices still to visit in place. Every removed point is recycled, and the path may
            // recycle itself if this empties it.
            for (int i = m_Points.Count - 1; i >= startIndex; i--)
            {
                // Before the point at startIndex is removed, its predecessor's forward link is cut
                // so that the remaining tail ends cleanly.
                if (i == startIndex && m_Points[i] != null && m_Points[i].PreviousPoint != null)
                {
                    m_Points[i].PreviousPoint.NextPoint = null;
                }
                AutoDeletePoint(m_Points[i]);
            }

            if (startIndex > 0 && startIndex < m_Points.Count)
            {
                m_Points[startIndex - 1].NextPoint = null;
            }
        }

        /// <summary>
        /// The copy is taken before the delete, because the delete recycles the very points the
        /// copy reads from.
        /// </summary>
        protected virtual Path CutPathSegment(int startIndex)
        {
            Path path = GetPathSegment(startIndex);
            DeletePathSegment(startIndex);
            return path;
        }

	}
}
