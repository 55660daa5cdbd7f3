/*
 * Carries one entity by parenting it under a container transform, and restores it when it is
 * dropped. AddEntity records the entity's former parent and local scale, attaches it and marks it
 * busy. DropEntity puts it back at a given world position with those values restored and clears
 * the busy flag.
 */
using UnityEngine;
using TelraTia.Extensions;

namespace WorldMap.Entities.Components
{
    public class Passenger : EntityComponent
    {
        [SerializeField]
        protected Transform m_ContainerPosition;

        protected Entity m_CurrentEntity;
        protected Transform m_OldParent;
        protected Vector3 m_OldLocalScale;

        #region Accessors
        public bool ContainsEntity { get { return (m_CurrentEntity != null); } }
        public Entity CurrentEntity { get { return m_CurrentEntity; } }
        #endregion

        #region Passenger_Custom
        public void AddEntity(Entity entity)
        {
            m_OldParent = entity.transform.parent;
            m_OldLocalScale = entity.transform.localScale;
            entity.transform.parent = m_ContainerPosition;
            entity.transform.ResetLocalValues();

            // Disabled while the entity is carried so the dynamic depth component's per-frame
            // Reposition does not move its z.
            entity.GetFirstEntityComponent<AutoDepth2DDynamic>().enabled = false;
            entity.IsEntityBusy = true;

            m_CurrentEntity = entity;
        }

        public void DropEntity(Vector3 dropPosition)
        {
            // Dropping with nothing carried does nothing.
            if (m_CurrentEntity != null)
            {
                m_CurrentEntity.transform.parent = m_OldParent;
                m_CurrentEntity.transform.position = dropPosition;
                // Rotation is reset to zero rather than restored, since only the parent and scale
                // were recorded.
                m_CurrentEntity.transform.eulerAngles = Vector3.zero;
                m_CurrentEntity.transform.localScale = m_OldLocalScale;

                m_CurrentEntity.GetFirstEntityComponent<AutoDepth2DDynamic>().enabled = true;
                m_CurrentEntity.IsEntityBusy = false;

                m_CurrentEntity = null;
            }
        }
        #endregion
    }
}
