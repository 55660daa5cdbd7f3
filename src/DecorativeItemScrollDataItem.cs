/*
 * One decorative item's entry in the treasure-chest scroll tray, drawn as either the item sprite
 * or a gift box and bow. IsUnlocked and IsEarned drive the display: a locked entry shows a
 * translucent gift, an unlocked but unearned one shows an opaque gift, and an earned one shows the
 * item sprite. Tapping a locked or unearned entry toggles its wish popup, and opening one popup
 * hides the others in the same scroll data. OnClone rebinds the renderers to a cloned container.
 * The context-menu methods keep the enum, object name and item id in step in the editor.
 */
using System;
using System.Linq;
using TelraTia.Extensions;
using UnityEngine;
using WorldMap.Grid;

public class DecorativeItemScrollDataItem : DraggableScrollDataItem
{
    [SerializeField]
    protected GameEnums.DecorativeItemType m_DecorativeType;

    [SerializeField]
    protected AlriLix m_Sprite;

    public int m_TreasureChestIndex;

    [SerializeField]
    protected Renderer m_GiftBox;

    [SerializeField]
    protected Renderer m_GiftBow;

    [SerializeField]
    protected DecorativeItemWishPopup m_WishPopup;

    [SerializeField]
    protected ScrollData m_ScrollData;

    protected bool m_IsUnlocked;

    protected bool m_IsEarned;

    private bool m_IsBeingDragged;

    public GameEnums.DecorativeItemType DecorativeType { get { return m_DecorativeType; } }
    public bool IsUnlocked
    {
        get { return m_IsUnlocked; }
        set
        {
            m_IsUnlocked = value;

            // A locked entry shows the gift at LOCKED_GIFT_ALPHA, which is 0.5, and hides the item
            // sprite whatever IsEarned is.
            if (!m_IsUnlocked)
            {
                m_GiftBox.gameObject.SetActive(true);
                m_GiftBox.GetComponent<AlriLix>().Alpha = DecorativeItemScrollData.LOCKED_GIFT_ALPHA;
                m_GiftBow.gameObject.SetActive(true);
                m_GiftBow.GetComponent<AlriLix>().Alpha = DecorativeItemScrollData.LOCKED_GIFT_ALPHA;

                if (m_Sprite != null)
                    m_Sprite.gameObject.SetActive(false);
                }
            else
                SetUnlockedSprite();
        }
    }
    public bool IsEarned
    {
        get { return m_IsEarned; }
        set
        {
            m_IsEarned = value;

            // Has no visible effect while locked, because SetUnlockedSprite only acts when
            // m_IsUnlocked is true.
            SetUnlockedSprite();
        }
    }
    public DecorativeItemWishPopup WishPopup
    {
        get { return m_WishPopup; }
        set { m_WishPopup = value; }
    }

    public AlriLix ItemSprite { get { return m_Sprite; } }
    public bool IsBeingDragged
    {
        get { return m_IsBeingDragged; }
        set { m_IsBeingDragged = value; }
    }
    #region Unity Functions
    private void Awake()
    {
        // The popup starts hidden with no animation.
        m_WishPopup.Show(false, false);

        // The sprite name comes from the enum's name through EnumToAssetName, the same conversion
        // SetNameByEnum and SetItemID use.
        m_Sprite.SwitchSprite(m_DecorativeType.ToString().EnumToAssetName());
    }
    #endregion

    /// <summary>
    /// Points this entry's fields at the renderers inside the new container, and gives the new
    /// container's own entry the popup found under its item.
    /// </summary>
    public void OnClone(ItemContainer newContainer, ItemContainer oldContainer)
    {
        Renderer[] children = newContainer.transform.GetComponentsInChildren<Renderer>(true);
        m_Sprite = newContainer.GetComponentInChildren<AlriLix>();

        for (int i = 0; i < children.Length; i++)
        {
            // A name containing both "Bow" and "Box" counts as the bow. When several renderers
            // match, the last one in the hierarchy order wins.
            if (children[i].name.Contains("Bow"))
            {
                m_GiftBow = children[i];
            }
            else if (children[i].name.Contains("Box"))
            {
                m_GiftBox = children[i];
            }
        }

        (newContainer.ScrollDataItem as DecorativeItemScrollDataItem).WishPopup = newContainer.Item.gameObject.GetComponentInChildren<DecorativeItemWishPopup>();
    }

    public void SetWishIcons(SeedData seedData, GameEnums.eCharacter character)
    {
        // Set the color for the gifts
        SetGiftColor(character);

        if (m_WishPopup != null)
            m_WishPopup.SetWishIcons(seedData, character);
    }

    public void HandleItemTapped()
    {
        // Taps on entries that are both unlocked and earned are ignored here.
        if (!IsUnlocked || !IsEarned)
        {
            if (m_WishPopup.IsShowing)
            {
                // The hide is animated only for unlocked entries. A locked entry hides at once and
                // then triggers the store banner action.
                m_WishPopup.Show(false, IsUnlocked);

                if (!IsUnlocked)
                    FlowManager.Instance.TriggerAction("GO_TO_STORE_BANNER_POPUP");
            }
            else
            {
                // Shows the popup of the entry equal to this one and hides every other entry's
                // popup. Every entry in the list must be a DecorativeItemScrollDataItem.
                foreach (ScrollDataItem scrollItem in m_ScrollData.ComponentList)
                {
                    (scrollItem as DecorativeItemScrollDataItem).m_WishPopup.Show(scrollItem.Equals(this));
                }
            }
        }
    }

    #region Private Methods
    /// <summary>
    /// Configures the UI to be unlocked (by default)
    /// </summary>
    protected void SetUnlockedSprite()
    {
        // Does nothing while locked, because the IsUnlocked setter already handles that display.
        if (m_IsUnlocked)
        {
            if (m_IsEarned)
            {
                m_GiftBox.gameObject.SetActive(false);
                m_GiftBow.gameObject.SetActive(false);

                if (m_Sprite != null)
                    m_Sprite.gameObject.SetActive(true);
            }
            else
            {
                m_GiftBox.gameObject.SetActive(true);
                m_GiftBox.GetComponent<AlriLix>().Alpha = 1.0f;
                m_GiftBow.gameObject.SetActive(true);
                m_GiftBow.GetComponent<AlriLix>().Alpha = 1.0f;
                m_Sprite.gameObject.SetActive(false);
            }
        }
    }

    protected void SetGiftColor(GameEnums.eCharacter character)
    {
        // Each character has its own ramp texture, loaded from Resources by the path in
        // GameConstants. The color is then reset to white.
        m_GiftBox.material.SetTexture("_RampTex", Resources.Load(GameConstants.GIFT_BOX_COLOR_RAMP[character]) as Texture2D);
        m_GiftBox.GetComponent<AlriLix>().color = Color.white;

        m_GiftBow.material.SetTexture("_RampTex", Resources.Load(GameConstants.GIFT_BOW_COLOR_RAMP[character]) as Texture2D);
        m_GiftBow.GetComponent<AlriLix>().color = Color.white;
    }
    #endregion

    #region Context-sensitive menu functions

    [ContextMenu("Set Enum by Name")]
    protected void SetEnumByName()
    {
        try
        {
            // Catches the exception Enum.Parse throws for a name that does not match. On failure
            // m_DecorativeType is left unchanged and an error is logged.
            m_DecorativeType = (GameEnums.DecorativeItemType)Enum.Parse(typeof(GameEnums.DecorativeItemType), name.AssetNameToEnum());
        }
        catch
        {
            Debug.LogErrorFormat("Could not change enum for {0} because the name is invalid", name);
        }
    }

    [ContextMenu("Set Name By Enum")]
    protected void SetNameByEnum()
    {
        name = m_DecorativeType.ToString().EnumToAssetName();
    }

    [ContextMenu("Set Item ID")]
    protected void SetItemID()
    {
        ItemId = m_DecorativeType.ToString().EnumToAssetName();
    }

    [ContextMenu("Fetch Sprites")]
    protected void FetchSprites()
    {
        // Checks only direct children of m_ToBeDisplayed, with exact, case-sensitive name matches.
        foreach (Transform child in m_ToBeDisplayed.transform)
        {
            if (child.name == "sprite")
            {
                m_Sprite = child.GetComponent<AlriLix>();
            }
            else if (child.name == "GiftBox")
            {
                m_GiftBox = child.GetComponent<Renderer>();
            }
            else if (child.name == "GiftBow")
            {
                m_GiftBow = child.GetComponent<Renderer>();
            }
        }
    }

    [ContextMenu("Strip Number")]
    protected void StripNumbers()
    {
        // Keeps only the second underscore-separated part. For example, "03_Fountain" becomes
        // "Fountain" and "a_b_c" becomes "b". A name with no underscore is left as it is.
        var names = name.Split('_');
        if (names.Length > 1)
        {
            name = names[1];
        }
    }
    #endregion
}
