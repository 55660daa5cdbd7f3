/*
 * Sizes camera bounds to one iPad-resolution width per garden extension by one iPad height, and
 * toggles a draggable-item camera after copying the main camera's orthographic size.
 */
using UnityEngine;
using WorldMap.Grid;

public class CustomCameraManager : WorldMap.Camera.CameraManager
{
	[SerializeField]
	private UnityEngine.Camera m_DraggableItemCamera;
 
	public void EnableDraggableItemCamera(bool enable)
	{
		if(m_DraggableItemCamera != null)
		{
			m_DraggableItemCamera.orthographicSize = Camera.orthographicSize;
			m_DraggableItemCamera.enabled = enable;
		}
	}

	protected override void SetCameraBounds()
	{
		m_CameraBound.width = GameConstants.IPAD_RESOLUTION.x * GardenManager.Instance.NumberGardenExtensions;
		m_CameraBound.height = GameConstants.IPAD_RESOLUTION.y;
	}
}
