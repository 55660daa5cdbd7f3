/*
 * Base for world map entities. On Awake it registers every EntityComponent in its hierarchy,
 * grouped by base type name, and then calls Initialize so subclasses can look components up.
 * Setting its direction or busy flag raises a callback. It saves and loads its position through
 * DataManager and EntityData. It reports itself locked when a ProgressionLock component says so.
 */
using System.Collections.Generic;
using UnityEngine;
using PersistentData;
using WorldMap.Entities.Components;

namespace WorldMap.Entities
{
	public class Entity : MonoBehaviour
	{
		#region Serialized Members

		[SerializeField]
		protected string m_EntityID = null;
		#endregion

		protected bool 	m_IsEntityBusy = false;
		protected bool	m_WasUnlocked = false;

		[SerializeField]
		protected float 	m_Direction = -90f;

		#region Associated components
		protected Dictionary<string, List<EntityComponent>>	m_EntityComponents = new Dictionary<string, List<EntityComponent>>();
		#endregion
		#region Delegates

		public const string ENTITY_TAG = "Entity";

		#endregion

		#region Events

		public EntityCallback OnDirectionChanged;
		public EntityCallback OnBusyStateChanged;

		#endregion

		#region Properties
		public string EntityID
		{
			get { return m_EntityID; }
			set{ m_EntityID = value; }
		}

		public float Direction
		{
			get { return m_Direction; }

			set
			{
				m_Direction = value;

				// Fires on every assignment, even when the value is unchanged.
				if(OnDirectionChanged != null)
				{
					OnDirectionChanged(this);
				}
			}
		}

		public bool IsEntityBusy
		{
			get { return m_IsEntityBusy; }

			set
			{
				m_IsEntityBusy = value;	

				if(OnBusyStateChanged != null)
				{
					OnBusyStateChanged(this);
				}
			}
		}

		public bool WasUnlocked
		{
			get { return m_WasUnlocked; }

			set
			{
				m_WasUnlocked = value;
				OnLockStatusChanged();
			}
		}

		public Dictionary<string, List<EntityComponent>> EntityComponents
		{
			get { return m_EntityComponents; }
		}
		#endregion

		#region MonoBehavior Implementation
		protected virtual void Awake()
		{
			tag = ENTITY_TAG;

			//look behavior
			EntityComponent[] entityComponentsInChildren = GetComponentsInChildren<EntityComponent> (true);
			foreach(EntityComponent entityComponent in entityComponentsInChildren)
			{
				entityComponent.TargetEntity = this;
				entityComponent.Initialize ();	
				string parentTypeName = entityComponent.EntityComponentBaseType;

				if(!m_EntityComponents.ContainsKey(parentTypeName))
				{
					m_EntityComponents.Add(parentTypeName, new List<EntityComponent>());
				}	

				m_EntityComponents[parentTypeName].Add(entityComponent);
			}						

			Initialize();
		}

		protected virtual void OnDestroy()
		{

		}

		public T GetFirstEntityComponent<T>() where T : EntityComponent
		{
			// The key is T's full type name, so only components whose EntityComponentBaseType
			// matches it exactly are found. The first one registered is returned, or null when
			// there is none.
			string key = typeof(T).ToString();
			if (m_EntityComponents.ContainsKey(key))
			{
				return m_EntityComponents[key][0] as T;
			}

			return null;
		}
		#endregion

		#region Public Methods
		public virtual void Save()
		{
			DataManager.Instance.SaveEntity<EntityData>(EntityID, this);
		}

		public virtual void Load()
		{
			LoadFromEntityData(DataManager.Instance.GetPersistentData<EntityData>(this));
		}

		public virtual bool IsLocked()
		{
			ProgressionLock progressionLock = GetFirstEntityComponent<ProgressionLock>();
			// An entity with no ProgressionLock is never locked.
			if(progressionLock != null)
			{
				return progressionLock.Locked;
			}
			return false;
		}
		#endregion

		#region virtual methods
		protected virtual void Initialize()
		{
			
		}

		protected virtual void LoadFromEntityData<T>(T entityData) where T : EntityData
		{
			if(entityData != null)
			{
				transform.position = entityData.EntityPosition;
			}
		}

		protected virtual void OnLockStatusChanged()
		{
			
		}
		#endregion
	}
}
