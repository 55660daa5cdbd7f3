// Stand-in for the AlriLix 2D sprite kit's sprite component: the current collection, sprite, colour and alpha; nothing is drawn.
using UnityEngine;

/// <summary>
/// A sprite drawn from a collection (AlriLixAtlasData) by name, tinted by a colour.
/// </summary>
public class AlriLix : MonoBehaviour
{
    [SerializeField] protected AlriLixAtlasData m_AtlasData;
    [SerializeField] protected string m_SpriteName = "";
    [SerializeField] protected Color m_Color = Color.white;
    // When set, a switch swaps only the texture and keeps the sprite's current geometry.
    [SerializeField] protected bool m_UpdateOnlyTexture;

    #region Accessors
    /// <summary>
    /// The collection the sprite is drawn from (null when none, or after Unload).
    /// </summary>
    public AlriLixAtlasData AtlasData { get { return m_AtlasData; } }

    /// <summary>
    /// Name of the sprite currently shown.
    /// </summary>
    public string SpriteName { get { return m_SpriteName; } }

    public Color color
    {
        get { return m_Color; }
        set { m_Color = value; }
    }

    /// <summary>
    /// The colour's alpha.
    /// </summary>
    public float Alpha
    {
        get { return m_Color.a; }
        set
        {
            Color newColor = m_Color;
            newColor.a = value;
            m_Color = newColor;
        }
    }

    public bool UpdateOnlyTexture
    {
        get { return m_UpdateOnlyTexture; }
        set { m_UpdateOnlyTexture = value; }
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Shows another sprite of the current collection.
    /// </summary>
    public void SwitchSprite(string spriteName)
    {
        m_SpriteName = spriteName;
    }

    /// <summary>
    /// Shows the sprite the game's sprite info names: from the current collection when the info
    /// names none (or the current one), otherwise from the atlas prefab loaded by that name.
    /// </summary>
    public void SwitchSprite(GameConstants.sSpriteInfo spriteInfo)
    {
        string collectionName = spriteInfo.m_CollectionName;
        if (string.IsNullOrEmpty(collectionName) || (m_AtlasData != null && m_AtlasData.name == collectionName))
        {
            SwitchSprite(spriteInfo.m_SpriteName);
            return;
        }

        GameObject atlasPrefab = Resources.Load(collectionName) as GameObject;
        AlriLixAtlasData atlasData = (atlasPrefab != null) ? atlasPrefab.GetComponent<AlriLixAtlasData>() : null;
        if (atlasData == null)
        {
            Debug.LogWarning("AlriLix: no sprite collection " + collectionName + "; " + spriteInfo.m_SpriteName + " is taken from the current one.");
            SwitchSprite(spriteInfo.m_SpriteName);
            return;
        }

        SwitchCollectionAndSprite(atlasData, spriteInfo.m_SpriteName);
    }

    /// <summary>
    /// Draws from another collection, showing the named sprite of it.
    /// </summary>
    public void SwitchCollectionAndSprite(AlriLixAtlasData atlasData, string spriteName)
    {
        m_AtlasData = atlasData;
        m_SpriteName = spriteName;
    }

    /// <summary>
    /// Releases the collection: the sprite no longer holds it and its renderer drops the
    /// collection's material.
    /// </summary>
    public void Unload()
    {
        m_AtlasData = null;
        Renderer spriteRenderer = GetComponent<Renderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.material = null;
        }
    }
    #endregion
}
