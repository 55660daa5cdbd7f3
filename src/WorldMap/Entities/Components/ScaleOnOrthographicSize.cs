/*
 * Scales an object with the world-map camera's orthographic size, growing it as the camera zooms
 * out. Its scale is 1 at the minimum size and 2 at the maximum.
 */
using UnityEngine;

namespace WorldMap.Entities.Components
{
	public class ScaleOnOrthographicSize : EntityComponent
	{
        [SerializeField]
        protected float m_MinOrthographicSize = 384f;
        [SerializeField]
        protected float m_MaxtOrthographicSize = -1f;
		
		#region ScaleOnOrthographicSize_Custom
		protected void Update()
		{
			if(WorldMap.Camera.CameraManager.Instance != null && WorldMapManager.Instance != null)
			{
				// -1 marks an unset maximum, which is replaced by half the world map height once
				// both managers exist.
				if(m_MaxtOrthographicSize == -1)
				{
					m_MaxtOrthographicSize = WorldMapManager.Instance.WorldMapSize.height / 2.0f;
				}
				
				// Example: with min 384 and max 1152, a size of 768 gives factor 0.5 and a scale
				// of 1.5; sizes below the minimum give a scale under 1.
				float factor = (WorldMap.Camera.CameraManager.Instance.Camera.orthographicSize - m_MinOrthographicSize) / (m_MaxtOrthographicSize - m_MinOrthographicSize);
				transform.localScale = new Vector3(1.0f + factor, 1.0f + factor, 1.0f);
			}
		}
		#endregion
	}
}
