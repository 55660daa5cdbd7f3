/*
 * Scene singleton that holds the grid gizmo settings: a size limited to 0–50 and an on/off switch.
 * Instance is created lazily. It uses the stored instance, or else finds one in the scene, or else
 * adds one to the GridManager's GameObject. IsInstanceNull reads the field without that lookup, so
 * it never creates a drawer.
 */
namespace WorldMap.Grid
{
	using UnityEngine;

	public class GridDrawer : MonoBehaviour
	{
		#region Members 
		private static GridDrawer	m_Instance;
		[SerializeField, Range(0, 50)]
		protected float		m_NodeGizmoSize = 10f;
		[SerializeField]
		protected bool		m_ShowGizmos = true;
		#endregion

		#region Properties
		public static GridDrawer Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = FindObjectOfType<GridDrawer>();
					if (m_Instance == null)
					{
						m_Instance = GridManager.Instance.gameObject.AddComponent<GridDrawer>();
					}
				}

				return m_Instance;
			}
		}

		public static bool IsInstanceNull
		{
			get
			{
				return m_Instance == null;
			}
		}

		public bool ShowGizmos
		{
			get
			{
				return m_ShowGizmos;
			}
			set
			{
				m_ShowGizmos = value;
			}
		}
		#endregion

		#region MonoBehaviour API
		protected virtual void Awake()
		{
			// The first instance to wake, or to be looked up, is kept. Later ones only log an error
			// and are not destroyed.
			if (null == m_Instance)
			{
				m_Instance = this;
			}
			else if (m_Instance != this)
			{
				Debug.LogError("You should only have one instance of GridDrawer!", gameObject);
			}
		}
		#endregion
	}
}
