/*
 * Static helpers that build paths from positions using pooled Path and Point objects. BuildPath
 * either adds each node directly or fills every consecutive node pair with walkable points spaced
 * EntityDragThreshold apart. The list and converter overloads turn their input into a Vector3
 * array and always take the filling branch. TryAddPoint is the shared walkability gate: it rejects
 * positions that overlap a SolidObject or lie outside the map, and reports each outcome to an
 * optional callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using BRADALIN.Factory;
using WorldMap.Entities;
using WorldMap.Entities.Components;

namespace WorldMap.Path
{
    public class PathBuilder
    {

        public delegate void TryAddPointHandler(bool success, Path path);


        /**************** Public Members ****************/
        public static Path BuildPath(Vector3[] nodes, bool IsFillWithPoints = true)
        {
            Path path = GetNewPath();

            // Fewer than two nodes still returns a usable empty pooled path, and logs an error.
            if (nodes.Length < 2)
            {
                Debug.LogError("Not enough nodes to build path!");
                return path;
            }
            else if (IsFillWithPoints)
            {
                // Each pair is filled from nodes[i - 1] to nodes[i]. FillSpaceWithPoints never
                // adds its start position, so the first node does not appear and no shared node is
                // added twice.
                for (int i = 1; i < nodes.Length; i++)
                {
                    FillSpaceWithPoints(nodes[i - 1], nodes[i], ref path);
                }
            }
            else
            {
                for (int i = 0; i < nodes.Length; i++)
                {
                    path.AddPoint(GetNewPoint(nodes[i]));
                }
            }

            return path;
        }

        /// <summary>
        /// nodes.ToArray() goes to the array overload with IsFillWithPoints left at true.
        /// </summary>
        public static Path BuildPath(List<Vector3> nodes)
        {
            return PathBuilder.BuildPath(nodes.ToArray());
        }

        public static Path BuildPath<T>(List<T> nodes, System.Converter<T, Vector3> converter)
        {
            return PathBuilder.BuildPath(nodes.ConvertAll(converter).ToList());
        }

        public static Path BuildPath<T>(T[] nodes, System.Converter<T, Vector3> converter)
        {
            return PathBuilder.BuildPath(nodes.ToList().ConvertAll(converter).ToList());
        }

        /// <summary>
        /// Steps from start toward end in EntityDragThreshold increments. If any step is blocked it
        /// returns 0 early and leaves path unchanged, recycling the partial temp path. Only a fully
        /// walkable segment is appended.
        /// </summary>
        public static int FillSpaceWithPoints(Vector3 startPosition, Vector3 endPosition, ref Path path, TryAddPointHandler OnTryAddPoint = null)
        {
            int pointsAdded = 0;

            // The direction is taken in XY. Example: a threshold of 10 and a distance of 25 add
            // points at 10 and 20. The remaining 5 ends the loop, and the end point at 25 makes 3
            // points in all.
            Vector2 direction = endPosition - startPosition;
            float distance = direction.magnitude;
            Path tempPath = GetNewPath();
            while (distance > global::WorldMap.Touch.TouchManager.Instance.EntityDragThreshold)
            {
                Vector2 directionNormalized = direction.normalized;
                Vector2 pointDistance = (directionNormalized * global::WorldMap.Touch.TouchManager.Instance.EntityDragThreshold);
                Vector2 point = startPosition + (Vector3)pointDistance;
                startPosition = point;

                if (TryAddPoint(point, ref tempPath, OnTryAddPoint))
                {
                    pointsAdded += 1;
                    direction = endPosition - startPosition;
                    distance = direction.magnitude;
                }
                else
                {
                    FactoryManager.Instance.Recycle<Path>(tempPath);
                    return 0;
                }
            }
            // A blocked end position is not treated as failure: the intermediate points are still
            // appended, and the count excludes the end.
            if (TryAddPoint(endPosition, ref tempPath, OnTryAddPoint))
            {
                pointsAdded += 1;
            }
            // AppendPath copies the temp points into path and recycles the temp path, so the
            // caller's path receives new Point objects.
            path.AppendPath(tempPath);
            return pointsAdded;
        }

        public static Point GetNewPoint(Vector3 position)
        {
            // Assigning through the Gizmo setter destroys any dot left on the pooled point before
            // the new yellow one is stored.
            Point p = FactoryManager.Instance.GetObject<Point>();
            p.Position = position;
            p.Gizmo = GizmoManager.Instance.DrawGizmoDot(position, Color.yellow, 5f);
            return p;
        }

        public static Path GetNewPath()
        {
            return FactoryManager.Instance.GetObject<Path>();
        }

        /// <summary>
        /// The ref is only read here. The point is appended through AddPoint, so it is linked after
        /// the current tail.
        /// </summary>
        public static bool TryAddPoint(Vector3 position, ref Path currentPath, TryAddPointHandler OnTryAddPoint = null)
        {
            if (EntityManager.Instance.GetOverlappingComponentByType<SolidObject>(position) != null ||
                !WorldMapManager.Instance.IsPositionInMap(position))
            {
                if (OnTryAddPoint != null)
                {
                    OnTryAddPoint(false, currentPath);
                }
                return false;
            }

            currentPath.AddPoint(PathBuilder.GetNewPoint(position));

            if (OnTryAddPoint != null)
            {
                OnTryAddPoint(true, currentPath);
            }
            return true;
        }

        /**************** Private Members ****************/

        private PathBuilder() { }
    }
}
