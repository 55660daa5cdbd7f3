/*
 * Entity that reacts to camera zoom: Initialize subscribes OnCameraZoom to the camera context's
 * zoom-start event, and OnDestroy unsubscribes it while the CameraManager still exists.
 */
namespace WorldMap.Entities
{
    using Camera;
	using UnityEngine;

	public class UIEntity : Entity
	{
		#region Public API
		/// <summary>
		/// Does nothing by default; subclasses override it to follow the zoom.
		/// </summary>
		public virtual void OnCameraZoom(float zoomRatio, float zoomSpeed)
		{
			
		}
		#endregion

		#region MonoBehaviour API
		protected override void Initialize()
		{
			base.Initialize();
            (CameraManager.Instance.Context as CameraContext).m_OnZoomStart += OnCameraZoom;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (!CameraManager.IsInstanceNull)
			{
				(CameraManager.Instance.Context as CameraContext).m_OnZoomStart -= OnCameraZoom;
			}
		}
		#endregion
	}
}
