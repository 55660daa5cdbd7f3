/*
 * Sets an entity's z from its y so that objects lower on the map get a smaller z, and flags its
 * renderers static or not. Initialize marks every child renderer, inactive ones included, and then
 * repositions the entity.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WorldMap.Entities.Components
{
	public class AutoDepth2DStatic : EntityComponent
	{
		public bool m_SetToStatic = true;
		public Vector3 m_OffSet = new Vector3();

		#region Depth2D_Custom
		protected virtual void Start()
		{
			// With m_SetToStatic true, Start does nothing and depth is set only when Initialize is
			// called elsewhere.
			if (!m_SetToStatic)
				Initialize();
		}
		public override void Initialize()
		{
			base.Initialize();

			List<Renderer> renderers = new List<Renderer>(gameObject.GetComponentsInChildren<Renderer>(true));
			renderers.ForEach(
				delegate(Renderer rendererReference)
				{
					rendererReference.gameObject.isStatic = m_SetToStatic;
				}
			);

			Reposition();
		}
		public virtual void Reposition()
		{
			if (WorldMapManager.Instance != null)
			{
				Vector3 newPos = transform.position;
				// Example: with a map height of 2304 and y = 100, z becomes 100 + 1152 = 1252.
				// Without a WorldMapManager nothing changes.
				newPos.z = newPos.y + WorldMapManager.Instance.WorldMapSize.height / 2;
				// The offset is added to the whole position after z is computed.
				transform.position = newPos + m_OffSet;
			}
		}
		#endregion
	}
}
