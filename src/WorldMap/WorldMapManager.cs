using UnityEngine;

namespace WorldMap
{
	/// <summary>
	/// Holds the size of the world map, which is centred on the origin.
	/// </summary>
	public class WorldMapManager : MonoBehaviour
	{
		private static WorldMapManager m_Instance;

		/// <summary>
		/// Only width and height are used.
		/// </summary>
		[SerializeField]
		protected Rect m_WorldMapSize;

		public static WorldMapManager Instance
		{
			get { return m_Instance; }
		}

		public Rect WorldMapSize
		{
			get { return m_WorldMapSize; }
		}

		protected virtual void Awake()
		{
			m_Instance = this;
		}

		protected virtual void OnDestroy()
		{
			if (m_Instance == this)
			{
				m_Instance = null;
			}
		}

		/// <summary>
		/// True when x and y lie within the map (edges included).
		/// </summary>
		public bool IsPositionInMap(Vector3 position)
		{
			return Mathf.Abs(position.x) <= m_WorldMapSize.width / 2.0f && Mathf.Abs(position.y) <= m_WorldMapSize.height / 2.0f;
		}
	}
}
