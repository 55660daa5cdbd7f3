using UnityEngine;
using WorldMap.Entities.Components;

/// <summary>
/// Depth from height, measured at a chosen point of the object (e.g. the base of a decoration)
/// rather than at its pivot: a higher point gives a larger z, so lower objects draw in front. Only
/// recomputed when Reposition is called, after the object was moved.
/// </summary>
public class CustomStaticAutoDepth : EntityComponent
{
	/// <summary>
	/// The point whose height decides the depth; the object's own transform when not set.
	/// </summary>
	[SerializeField]
	protected Transform m_RepositionTransform;

	/// <summary>
	/// Added to the computed depth.
	/// </summary>
	[SerializeField]
	protected float m_DepthOffset = 0.0f;

	public Transform RepositionTransform
	{
		get { return m_RepositionTransform != null ? m_RepositionTransform : transform; }
	}

	public override void Initialize()
	{
		base.Initialize();
		Reposition();
	}

	/// <summary>
	/// Sets this object's z from the height of the reposition point, shifted by half the map
	/// height as AutoDepth2DStatic does; e.g. map height 1536 and a point at y -500 give z 268.
	/// </summary>
	public virtual void Reposition()
	{
		if (WorldMap.WorldMapManager.Instance == null)
		{
			return;
		}

		Vector3 newPos = transform.position;
		newPos.z = RepositionTransform.position.y + WorldMap.WorldMapManager.Instance.WorldMapSize.height / 2 + m_DepthOffset;
		transform.position = newPos;
	}
}
