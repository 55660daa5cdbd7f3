using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A debug drawing kept by the GizmoManager: a dot (one point), a line (two) or a polygon
/// (closed outline). A temporary one disappears after its life time.
/// </summary>
public class Gizmo
{
	protected List<Vector3> m_Points;
	protected Color m_Color;
	protected float m_Size;
	/// <summary>
	/// Negative for a gizmo that stays until destroyed.
	/// </summary>
	protected float m_ExpireTime;
	protected float m_HiddenUntil;

	public Gizmo(List<Vector3> points, Color color, float size, float expireTime)
	{
		m_Points = points;
		m_Color = color;
		m_Size = size;
		m_ExpireTime = expireTime;
		m_HiddenUntil = float.MinValue;
	}

	public List<Vector3> Points
	{
		get { return m_Points; }
	}

	public Color Color
	{
		get { return m_Color; }
	}

	public float Size
	{
		get { return m_Size; }
	}

	public bool IsExpired
	{
		get { return m_ExpireTime >= 0.0f && Time.time >= m_ExpireTime; }
	}

	/// <summary>
	/// Hides the gizmo for the given seconds; it shows again afterwards.
	/// </summary>
	public void Hide(float time)
	{
		m_HiddenUntil = Time.time + time;
	}

	public void DestroyGizmo()
	{
		GizmoManager.Instance.RemoveGizmo(this);
	}
}
