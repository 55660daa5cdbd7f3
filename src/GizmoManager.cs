using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the debug gizmos (dots, lines, polygons) that the world map draws; made on first use.
/// Temporary gizmos are dropped once their life time has passed.
/// </summary>
public class GizmoManager
{
	private static GizmoManager m_Instance;

	protected List<Gizmo> m_Gizmos = new List<Gizmo>();

	public static GizmoManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new GizmoManager();
			}
			return m_Instance;
		}
	}

	public Gizmo DrawGizmoDot(Vector3 position, Color color, float size, bool isTemporary = false, float lifeTime = 1.0f)
	{
		return AddGizmo(new List<Vector3> { position }, color, size, isTemporary, lifeTime);
	}

	public Gizmo DrawGizmoLine(Vector3 from, Vector3 to, Color color)
	{
		return AddGizmo(new List<Vector3> { from, to }, color, 1.0f, false, 0.0f);
	}

	/// <summary>
	/// Outlines the polygon collider's points in world space.
	/// </summary>
	public Gizmo DrawPolygon(PolygonCollider2D polygon, Color color, bool isTemporary, float lifeTime = 1.0f)
	{
		List<Vector3> points = new List<Vector3>();
		foreach (Vector2 point in polygon.points)
		{
			points.Add(polygon.transform.TransformPoint(point + polygon.offset));
		}
		return AddGizmo(points, color, 1.0f, isTemporary, lifeTime);
	}

	public void RemoveGizmo(Gizmo gizmo)
	{
		m_Gizmos.Remove(gizmo);
	}

	protected Gizmo AddGizmo(List<Vector3> points, Color color, float size, bool isTemporary, float lifeTime)
	{
		m_Gizmos.RemoveAll(x => x.IsExpired);
		Gizmo gizmo = new Gizmo(points, color, size, isTemporary ? Time.time + lifeTime : -1.0f);
		m_Gizmos.Add(gizmo);
		return gizmo;
	}
}
