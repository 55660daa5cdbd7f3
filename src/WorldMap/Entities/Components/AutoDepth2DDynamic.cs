/*
 * Keeps an entity's depth in step with its y position every frame, in LateUpdate after Update
 * moves have run. It then reports the new z to any subscriber through m_OnReposition.
 */
using UnityEngine;

namespace WorldMap.Entities.Components
{
	public class AutoDepth2DDynamic : AutoDepth2DStatic
	{
		public delegate void OnReposition(float zPosition);

		public OnReposition m_OnReposition;

		#region Depth2Dynamic_Custom
		protected virtual void LateUpdate()
		{
			Reposition();
			if (m_OnReposition != null)
			{
				m_OnReposition(transform.position.z);
			}
		}

		public override void Initialize()
		{
			// Set before base.Initialize so the renderers get marked as non-static.
			m_SetToStatic = false;
			base.Initialize();
		}
		#endregion
	}
}
