// Stand-in for Unity's PolygonCollider2D: one or more closed paths in the transform's space (even-odd fill).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class PolygonCollider2D : Collider2D
    {
        // Every path's points one after the other, and each path's point count.
        [SerializeField] private Vector2[] m_Points = new Vector2[0];
        [SerializeField] private int[] m_PathLengths = new int[] { 0 };

        // The first path.
        public Vector2[] points
        {
            get { return GetPath(0); }
            set { SetPath(0, value ?? new Vector2[0]); }
        }

        public Vector2[] GetPath(int index)
        {
            return Paths()[index];
        }

        public void SetPath(int index, Vector2[] points)
        {
            List<Vector2[]> paths = Paths();
            while (paths.Count <= index) paths.Add(new Vector2[0]);
            paths[index] = (Vector2[])points.Clone();
            Store(paths);
        }

        private List<Vector2[]> Paths()
        {
            List<Vector2[]> paths = new List<Vector2[]>();
            int start = 0;
            foreach (int length in m_PathLengths)
            {
                Vector2[] path = new Vector2[length];
                Array.Copy(m_Points, start, path, 0, length);
                paths.Add(path);
                start += length;
            }
            return paths;
        }

        private void Store(List<Vector2[]> paths)
        {
            List<Vector2> all = new List<Vector2>();
            int[] lengths = new int[paths.Count];
            for (int i = 0; i < paths.Count; i++)
            {
                all.AddRange(paths[i]);
                lengths[i] = paths[i].Length;
            }
            m_Points = all.ToArray();
            m_PathLengths = lengths;
        }

        internal override bool ContainsLocal(Vector2 point)
        {
            bool inside = false;
            foreach (Vector2[] path in Paths())
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector2 a = path[i], b = path[j];
                    if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }

        internal override Vector2[] GetWorldOutline()
        {
            Vector2[] result = new Vector2[m_Points.Length];
            for (int i = 0; i < m_Points.Length; i++) result[i] = ToWorld(m_Points[i]);
            return result;
        }
    }
}
