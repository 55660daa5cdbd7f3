/*
 * A zone drawn as a yellow gizmo outline. When an entity stops on it, the outline flashes green
 * for half a second and OnEntityEnterZone is raised.
 */
using UnityEngine;
using WorldMap.Entities.Components;

namespace WorldMap.Entities.Components
{
	[RequireComponent(typeof(Collider2D))]
	public class StopZone : EntityComponent 
	{
		public bool m_DisableOnTrigger;

		protected Gizmo m_Gizmo;

		public event EntityCallback OnEntityEnterZone;

		protected virtual void Start()
		{
			m_Gizmo = GizmoManager.Instance.DrawPolygon(GetComponent<Collider2D>() as PolygonCollider2D, Color.yellow, false);
		}

		protected virtual void OnDestroy()
		{
			if(m_Gizmo != null)
			{
				m_Gizmo.DestroyGizmo();
			}
		}

		public void OnEntityTrigger(Entity entity)
		{
			if(m_Gizmo != null)
			{
				m_Gizmo.Hide(0.5f);
			}

			GizmoManager.Instance.DrawPolygon(GetComponent<Collider2D>() as PolygonCollider2D, Color.green, true, 0.5f);

			if(OnEntityEnterZone != null)
			{
				// The collider is only turned off when a listener exists, so a zone with no
				// subscribers can be triggered again.
				if(m_DisableOnTrigger)
				{
					(GetComponent<Collider2D>() as PolygonCollider2D).enabled = false;
				}

				OnEntityEnterZone(entity);
			}
		}
	}
}
