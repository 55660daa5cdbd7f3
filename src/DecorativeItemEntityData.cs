/*
 * Stores a decorative item's decoration id alongside the base entity attributes in a Hashtable
 * keyed by DECORATION_ID_KEY.
 */
using UnityEngine;
using System.Collections;
using PersistentData;
using WorldMap.Entities;

public class DecorativeItemEntityData : EntityData
{
    #region Attribute keys
    protected const string DECORATION_ID_KEY = "DecorationId";
    #endregion

    #region Member variables
    protected string m_DecorationId;
    #endregion

    #region Properties

    public string DecorationId 
    {
        get { return m_DecorationId; }
    }
    #endregion

    #region EntityData overrides
    protected override void LoadAttributes(Hashtable attributeHashtable)
    {
        base.LoadAttributes(attributeHashtable);
        // If the key is missing, the indexer yields null and ToString throws.
        m_DecorationId = attributeHashtable[DECORATION_ID_KEY].ToString();
    }

    protected override void SaveAttributes(ref Hashtable attributeHashtable)
    {
        base.SaveAttributes(ref attributeHashtable);
        // Hashtable.Add throws if the key is already present.
        attributeHashtable.Add(DECORATION_ID_KEY, m_DecorationId);
    }

    protected override void GetAttributesFromEntity(Entity worldEntity)
    {
        base.GetAttributesFromEntity(worldEntity);
        // Expects a DecorativeItemEntity; any other entity casts to null and throws here.
        m_DecorationId = (worldEntity as DecorativeItemEntity).DecorationId;
    }
    #endregion
}
