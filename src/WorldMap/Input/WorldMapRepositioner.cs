using UnityEngine;

namespace WorldMap.Input
{
	/// <summary>
	/// Keeps an object at a fixed spot of the garden camera's view (e.g. a sign at the bottom left
	/// corner of the screen). Refresh places it there after the camera has been sized.
	/// </summary>
	public class WorldMapRepositioner : MonoBehaviour
	{
		/// <summary>
		/// Point of the view, 0 to 1 from the bottom left corner.
		/// </summary>
		[SerializeField]
		protected Vector2 m_ViewportPosition = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// World offset added to that point.
		/// </summary>
		[SerializeField]
		protected Vector2 m_Offset = Vector2.zero;

		[SerializeField]
		protected bool m_RepositionX = true;

		[SerializeField]
		protected bool m_RepositionY = true;

		/// <summary>
		/// Moves the object to the viewport point of the garden camera plus the offset, on the
		/// chosen axes; its depth is kept.
		/// </summary>
		public virtual void Refresh()
		{
			UnityEngine.Camera camera = WorldMap.Camera.CameraManager.Instance.Camera;
			Vector3 target = camera.ViewportToWorldPoint(new Vector3(m_ViewportPosition.x, m_ViewportPosition.y, 0.0f));

			Vector3 position = transform.position;
			if (m_RepositionX)
			{
				position.x = target.x + m_Offset.x;
			}
			if (m_RepositionY)
			{
				position.y = target.y + m_Offset.y;
			}
			transform.position = position;
		}
	}
}
