using UnityEngine;

namespace WorldMap.Touch
{
	/// <summary>
	/// One finger's touch as the global TouchManager hands it to touchables. The same object
	/// follows the finger from began to ended and is updated on each event.
	/// </summary>
	public class TouchEvent
	{
		public int fingerId;
		/// <summary>
		/// Screen position in pixels.
		/// </summary>
		public Vector2 position;
		/// <summary>
		/// Seconds since this finger's previous event; 0 on began.
		/// </summary>
		public float deltaTime;
	}
}
