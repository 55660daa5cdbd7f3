/*
 * Keeps a scene-wide registry of Entity objects and, alongside it, an index from component type
 * name to every registered EntityComponent of that type. Initialize can fill the registry from
 * objects tagged "Entity". AddEntity and RemoveEntity keep the entity list and the type index in
 * step. Queries read the index to find components under a point or a collider, choosing among
 * overlaps by dynamic context and distance. Save and ReloadDirtyEntity pass entities to the
 * persistence layer, and the static Instance is set in Awake and cleared in OnDestroy.
 */
namespace WorldMap.Entities
{
	using System.Collections.Generic;
	using System.Linq;
	using Components;
	using UnityEngine;

	public class EntityManager : MonoBehaviour
	{
	    #region Members
		private static EntityManager m_Instance;
		[SerializeField]
		protected GameObject	m_EntitiesContainer;
		[SerializeField]
		protected bool			m_AutoFillOnInit = true;
		[SerializeField]
		protected List<Entity>	m_Entities = new List<Entity>();

		/// <summary>
		/// Associates a Component Type to a list of Components.
		/// </summary>
		protected Dictionary<string, List<EntityComponent>>	m_EntitiesComponents = new Dictionary<string, List<EntityComponent>>();
		#endregion

		#region Properties
		public static EntityManager Instance
		{
			get
			{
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

		public List<Entity> Entities
		{
			get
			{
				return m_Entities;
			}
		}
		#endregion

		#region MonoBehaviour API
		protected virtual void Awake()
		{
			m_Instance = this;
		}

		protected virtual void OnDestroy()
		{
			m_Instance = null;
		}
		#endregion

		#region Public API
		public virtual void Initialize()
		{
			if (m_AutoFillOnInit == true)
			{
				m_Entities.Clear();
				// Every object tagged "Entity" must carry an Entity component, since AddEntity
				// reads that component's EntityComponents.
				List<GameObject>	entities = GameObject.FindGameObjectsWithTag("Entity").ToList();
				foreach (GameObject entity in entities)
				{
					AddEntity(entity.GetComponent<Entity>());
				}
			}
		}

		/// <summary>
		/// Adds an Entity to the specified type's collection
		/// </summary>
		/// <param name="entity">Entity we are adding to the manager.</param>
		public virtual void AddEntity(Entity entity)
		{
			m_Entities.Add(entity);
			AddEntityComponentsToDictionary(entity);
		}

		/// <summary>
		/// Removes an Entity from the specified type's collection
		/// </summary>
		/// <param name="entity">Entity we are removing from the manager.</param>
		public virtual void RemoveEntity(Entity entity)
		{
			m_Entities.Remove(entity);
			RemoveEntityComponentsFromDictionary(entity);
		}

		public virtual List<EntityComponent> GetEntitiesComponentsByType<T>() where T : EntityComponent
		{
			// typeof(T).ToString() gives the namespace-qualified type name, so a lookup only hits
			// when Entity.EntityComponents uses the same string form for its keys.
			string	type = typeof(T).ToString();
			if (m_EntitiesComponents.ContainsKey(type))
			{
				// Returns the stored list itself, so changes made by a caller alter the index; a
				// missing type yields a new empty list that is not stored.
				return m_EntitiesComponents[type];
			}

			return new List<EntityComponent>();
		}

		public virtual T GetOverlappingComponentByType<T>(Vector3 position) where T : EntityComponent
		{
			List<EntityComponent>	components = GetEntitiesComponentsByType<T>();
			List<EntityComponent>	colComponents = new List<EntityComponent>();
			foreach (EntityComponent component in components)
			{
				Collider2D col = component.GetComponent<Collider2D>();
				// Keeps only components whose own Collider2D contains the point and whose entity
				// is not busy; components without a collider are skipped.
				if (col != null && col.OverlapPoint(position) && !component.TargetEntity.IsEntityBusy)
				{
					colComponents.Add(component);
				}
			}

			// Starts far above any map distance, so the first candidate is taken.
			float			minDist = int.MaxValue;
			EntityComponent	minComponent = null;
			foreach (EntityComponent component in colComponents)
			{
				// Distance is measured from the collider's GameObject position, and the z of
				// position is dropped when it converts to Vector2.
				Vector2		componentPos = component.GetComponent<Collider2D>().gameObject.transform.position;
				float		componentDist = Vector2.Distance(componentPos, position);
				// A component counts as dynamic when its entity's Context is a
				// DynamicEntityContext.
				bool		isComponentDynamic = component.TargetEntity.GetComponent<Context>() is DynamicEntityContext;
				bool		isMinComponentDynamic = minComponent != null && (minComponent.TargetEntity.GetComponent<Context>() is DynamicEntityContext);

				// Dynamic candidates beat static ones whatever the distance: once the best is
				// dynamic, static ones are skipped, and a dynamic one replaces a static best
				// outright. Within the same kind the nearest wins, with ties going to the later
				// one. Example: a static hit at 1 unit followed by a dynamic hit at 5 units
				// returns the dynamic one.
				if (minComponent == null || isMinComponentDynamic == false || (isComponentDynamic == true && isMinComponentDynamic == true))
				{
					if ((isMinComponentDynamic == false && isComponentDynamic == true) || componentDist <= minDist)
					{
						minComponent = component;
						minDist = componentDist;
					}
				}
			}

			// null when no component overlaps.
			return minComponent as T;
		}

		public virtual T GetOverlappingComponentByType<T>(Collider2D collider) where T : EntityComponent
		{
			List<EntityComponent>	components = GetEntitiesComponentsByType<T>();
			List<EntityComponent>	colComponents = new List<EntityComponent>();
			foreach (EntityComponent component in components)
			{
				if (component.GetComponent<Collider2D>() != null)
				{
					// Tests axis-aligned bounds, which can overlap where the collider shapes
					// themselves do not touch.
					if (collider.bounds.Intersects(component.GetComponent<Collider2D>().bounds) && !component.TargetEntity.IsEntityBusy)
					{
						colComponents.Add(component);
					}
				}
			}

			float			minDist = int.MaxValue;
			EntityComponent	minComponent = null;
			foreach (EntityComponent component in colComponents)
			{
				Vector2	componentPos = component.GetComponent<Collider2D>().gameObject.transform.position;
				float	componentDist = Vector2.Distance(componentPos, collider.transform.position);
				// Plain nearest-by-transform choice with no dynamic preference; ties go to the
				// later candidate.
				if (componentDist <= minDist)
				{
					minComponent = component;
					minDist = componentDist;
				}
			}

			return minComponent as T;
		}

		public virtual void Save()
		{
			foreach (Entity entity in m_Entities)
			{
				// Entities without an ID are skipped, and the disk write happens once after every
				// entity has saved.
				if (entity.EntityID != null)
				{
					entity.Save();
				}
			}

			PersistentData.DataManager.Instance.SaveDataToDisk();
		}

		public Entity GetEntityById(string entityId)
		{
			foreach (Entity entity in m_Entities)
			{
				// First match in registration order; null if none matches.
				if (entity.EntityID == entityId)
				{
					return entity;
				}
			}

			return null;
		}

		public virtual void ReloadDirtyEntity()
		{
			foreach (Entity entity in m_Entities)
			{
				// The stored data must be an EntityData, since the explicit cast throws otherwise.
				// The flag is cleared after Load, so the next call skips this entity.
				EntityData entityData = (EntityData)PersistentData.DataManager.Instance.GetPersistentData(entity.EntityID);
				if (entityData != null && entityData.IsDirty == true)
				{
					entity.Load();
					entityData.IsDirty = false;
				}
			}
		}

		public List<T> GetEntitiesOfType<T>() where T : Entity
		{
			// Filters by runtime type and keeps registration order.
			return m_Entities.Where((entity) => entity is T).ToList().ConvertAll<T>((entity) => entity as T);
		}

		#endregion

		#region Helpers
		protected virtual void AddEntityComponentsToDictionary(Entity entity)
		{
			foreach (KeyValuePair<string, List<EntityComponent>> entityComponent in entity.EntityComponents)
			{
				if (m_EntitiesComponents.ContainsKey(entityComponent.Key) == false)
				{
					// A list is created the first time a type name appears.
					m_EntitiesComponents.Add(entityComponent.Key, new List<EntityComponent>());
				}
				// Adding the same entity twice appends its components twice.
				m_EntitiesComponents[entityComponent.Key].AddRange(entityComponent.Value);
			}
		}

		protected virtual void RemoveEntityComponentsFromDictionary(Entity entity)
		{
			foreach (KeyValuePair<string, List<EntityComponent>> entityComponent in entity.EntityComponents)
			{
				if (m_EntitiesComponents.ContainsKey(entityComponent.Key))
				{
					foreach (EntityComponent component in entityComponent.Value)
					{
						// List.Remove drops only the first matching entry, and a list left empty
						// stays in the index.
						m_EntitiesComponents[entityComponent.Key].Remove(component);
					}
				}
			}
		}
		#endregion
	}
}
