/*
 * Base class for entity components. It holds the entity the component acts on and offers an empty
 * Initialize hook for subclasses to override.
 */
using UnityEngine;

namespace WorldMap.Entities.Components
{
	public class EntityComponent : MonoBehaviour 
	{
		protected Entity m_TargetEntity = null;

		#region Accessors
		public Entity TargetEntity
		{
			get { return m_TargetEntity; }
			set { m_TargetEntity = value; }
		}
		public virtual string EntityComponentBaseType
		{
			// Defaults to the runtime type's full name, namespace included, so subclasses report
			// their own type unless they override it.
			get { return GetType().ToString(); }
		}
		#endregion

		#region EntityComponent_Custom
		public virtual void Initialize()
		{

		}
		#endregion
	}
}
