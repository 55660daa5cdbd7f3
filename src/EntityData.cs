/*
 * Persistent record of an entity's ID and world position. SaveFromEntity copies both from a live
 * entity. SaveAttributes writes the position into the attribute table as three strings, and
 * LoadAttributes reads them back. The base ObjectData handles the rest of the record.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using PersistentData;
using WorldMap.Entities;

public class EntityData : PersistentData.ObjectData
{
	#region Constants
	public const string ENTITY_CLASS_TYPE_KEY = "EntityDataClassType";
	protected const string ENTITY_ID_KEY = "EntityIDKey";
	protected const string ENTITY_POSITION_KEY_X = "EntityPosition_X";
	protected const string ENTITY_POSITION_KEY_Y = "EntityPosition_Y";
	protected const string ENTITY_POSITION_KEY_Z = "EntityPosition_Z";
	#endregion

	#region Members
	protected bool 	m_IsDirty = false;
	protected Vector3 m_Position = Vector3.zero;
	#endregion

	#region Properties
	public Vector3 EntityPosition { get { return m_Position; } set { m_Position = value; } }
	public bool IsDirty { get { return m_IsDirty; } set { m_IsDirty = value; } }
	#endregion

	#region Constructors

	protected EntityData() : base() {}

	#endregion

	#region Public Methods

	public void SaveFromEntity(Entity worldEntity)
	{
		GetAttributesFromEntity(worldEntity);
	}
	#endregion

	#region Object Data Implementation

	protected override void SaveAttributes(ref Hashtable attributeHashtable)
	{
		// Base attributes go in first; Hashtable.Add throws on a duplicate key, so the three
		// position keys must not already be present.
		base.SaveAttributes (ref attributeHashtable);

		// Values are written and read in the invariant culture, so a save reads back the same
		// whatever the device's culture is at the time.
		attributeHashtable.Add(ENTITY_POSITION_KEY_X, EntityPosition.x.ToString(CultureInfo.InvariantCulture));
		attributeHashtable.Add(ENTITY_POSITION_KEY_Y, EntityPosition.y.ToString(CultureInfo.InvariantCulture));
		attributeHashtable.Add(ENTITY_POSITION_KEY_Z, EntityPosition.z.ToString(CultureInfo.InvariantCulture));
	}

	protected override void LoadAttributes(Hashtable attributeHashtable)
	{
		base.LoadAttributes (attributeHashtable);

		// Each axis is read only if its key exists, so a missing axis keeps its current value,
		// which is zero for a new record. "2.5" parses back to 2.5 in any culture, and a
		// non-numeric string throws FormatException.
		if (attributeHashtable.ContainsKey(ENTITY_POSITION_KEY_X))
		{
			m_Position.x = float.Parse((string)attributeHashtable[ENTITY_POSITION_KEY_X], CultureInfo.InvariantCulture);
		}

		if (attributeHashtable.ContainsKey(ENTITY_POSITION_KEY_Y))
		{
			m_Position.y = float.Parse((string)attributeHashtable[ENTITY_POSITION_KEY_Y], CultureInfo.InvariantCulture);
		}

		if (attributeHashtable.ContainsKey(ENTITY_POSITION_KEY_Z))
		{
			m_Position.z = float.Parse((string)attributeHashtable[ENTITY_POSITION_KEY_Z], CultureInfo.InvariantCulture);
		}
	}

	#endregion

	#region virtual methods

	/// <summary>
	/// Subclasses can copy more state; this base takes only the ID and the transform position.
	/// </summary>
	protected virtual void GetAttributesFromEntity(Entity worldEntity)
	{
		m_ID = worldEntity.EntityID;
		m_Position = worldEntity.transform.position;
	}

	#endregion
}
