/*
 * Implements a draggable garden decoration that saves its decoration id, changes its look and
 * render layer while held, and chooses a landing outcome on release. OnTouchBegan moves it to the
 * drag layer, turns on the draggable-item camera, scales it up, shows drag particles, hides the
 * shadow and swaps to the dragged sprite. OnTouchMove shows or hides the treasure chest tray as
 * the touch enters or leaves the tray area. OnTouchEnd reverses the drag state, then sends the
 * item back to the tray, snaps it below the height anchor, or hands off to the base class.
 * PlaceItem registers and saves the item, and Load restores the id before applying the placed
 * look.
 */
using UnityEngine;
using WorldMap.Camera;
using UI.Foundation;
using ExtensionMethods;
using TelraTia.Extensions;
using PersistentData;
using WorldMap.Grid;

public class DecorativeItemEntity : DraggableEntity
{
    /// <summary>
    /// Applied recursively on touch begin, together with enabling the draggable-item camera;
    /// OnTouchEnd restores WORLD_MAP_LAYER and disables that camera, so the two steps must stay
    /// paired.
    /// </summary>
    public const string DRAG_LAYER = "DraggableItemLayer";

    public const string WORLD_MAP_LAYER = "Default";

    #region Constants
    /// <summary>
    /// Alpha values passed to SetColorAndAlpha: the item is partly see-through while dragged and
    /// fully opaque once placed.
    /// </summary>
    protected const float ALPHA_DRAG = 0.7f;
    protected const float ALPHA_PLACED = 1f;

    /// <summary>
    /// Replaces the touch position's z when the drag particles are positioned; x and y still follow
    /// the touch.
    /// </summary>
    protected const float Z_PARTICLE_OFFSET = -1000f;

    /// <summary>
    /// Duration of the iTween scale tween in SetScale, used both for growing on pickup and for
    /// shrinking back to 1.
    /// </summary>
    protected const float DECORATIVE_ITEM_DRAG_SCALE_TIME = 0.25f;

    protected const float DECORATIVE_ITEM_SCALE_DRAG = 1.25f;
    #endregion

    #region Member variables

    [SerializeField]
    protected string m_DecorationId;

    [SerializeField]
    protected GameEnums.DecorativeItemType m_DecorativeType;

    [SerializeField]
    protected AlriLix m_MainVisual;

    [SerializeField]
    protected string m_PlacedSpriteName;

    [SerializeField]
    protected string m_DraggedSpriteName;

    [SerializeField]
    protected GameObject m_Shadow;

    [SerializeField]
    protected GameObject m_ParticleSystemDrag;

    /// <summary>
    /// Set from outside through IsDraggedFromTray. PlaceItem reads it to play the praise
    /// voice-over, and DecorativeItemTelemetryPlacedEvents clears it only once the item lands
    /// somewhere placeable.
    /// </summary>
    private bool m_IsDraggedFromTray = false;

    #endregion

    #region Properties

    /// <summary>
    /// Written to disk through DecorativeItemEntityData, which reads this property when saving and
    /// sets the field directly on load.
    /// </summary>
    public string DecorationId 
    {
        get { return m_DecorationId; }
        set { m_DecorationId = value; }
    }

    public GameEnums.DecorativeItemType DecorationType 
    {
        get { return m_DecorativeType; }
    }

    /// <summary>
    /// Write-only, so callers can mark a tray drag but cannot read the flag back.
    /// </summary>
    public bool IsDraggedFromTray
    {
        set { m_IsDraggedFromTray = value; }
    }
    #endregion

    #region Implementation of Entity
    /// <summary>
    /// Passes the entity itself; the data object copies DecorationId out of it through
    /// GetAttributesFromEntity.
    /// </summary>
    public override void Save()
    {
        DataManager.Instance.SaveEntity<DecorativeItemEntityData>(EntityID, this);
    }

    /// <summary>
    /// Saved data is applied before SetPlacedVisuals, so the loaded item shows the placed sprite,
    /// full alpha and shadow instead of whatever look was serialized.
    /// </summary>
    public override void Load()
    {
        LoadFromEntityData<DecorativeItemEntityData>(DataManager.Instance.GetPersistentData<DecorativeItemEntityData>(this));
        SetPlacedVisuals();
    }

    /// <summary>
    /// The sprite is swapped only when a dragged sprite name is set and a main visual exists;
    /// otherwise only alpha and colour change.
    /// </summary>
    public override void OnTouchBegan(Vector3 touchPosition)
    {
        gameObject.ChangeLayersRecursively(DRAG_LAYER);
        (CameraManager.Instance as CustomCameraManager).EnableDraggableItemCamera(true);
        AudioManager.Instance.PlaySFX("SSCCG_PO_TreasureItemSnap");
        SetScale(DECORATIVE_ITEM_SCALE_DRAG);
        base.OnTouchBegan(touchPosition);
        ShowParticleSystem(touchPosition);
        if (null != m_Shadow)
        {
            m_Shadow.SetActive(false);
        }
        if (null != m_MainVisual)
        {
            SetColorAndAlpha(ALPHA_DRAG, Color.white);
            if (!string.IsNullOrEmpty(m_DraggedSpriteName))
            {
                m_MainVisual.SwitchSprite(m_DraggedSpriteName);
            }
        }
    }

    /// <summary>
    /// The IsHidden checks stop ShowTray or HideTray from being called again on every move while
    /// the tray is already in the wanted state.
    /// </summary>
    public override void OnTouchMove(Vector3 touchPosition)
    {
        base.OnTouchMove(touchPosition);
        if (SingletonComponent<TreasureChestManager>.Instance.IsInShowTrayArea(touchPosition) && SingletonComponent<TreasureChestManager>.Instance.TreasureChestTrayPanel.IsHidden)
        {
            SingletonComponent<TreasureChestManager>.Instance.ShowTray(true);
        }
        if (!SingletonComponent<TreasureChestManager>.Instance.IsInShowTrayArea(touchPosition) && !SingletonComponent<TreasureChestManager>.Instance.TreasureChestTrayPanel.IsHidden)
        {
            SingletonComponent<TreasureChestManager>.Instance.HideTray();
        }
    }

    /// <summary>
    /// Tray hiding and refreshing at the end run on every outcome. The placement test uses the
    /// RepositionTransform position after the item has been moved to the touch point, not the touch
    /// point itself.
    /// </summary>
    public override void OnTouchEnd(Vector3 touchPosition)
    {
        gameObject.ChangeLayersRecursively(WORLD_MAP_LAYER);
        (CameraManager.Instance as CustomCameraManager).EnableDraggableItemCamera(false);
        SetScale(1f);
        HideParticleSystem();
        transform.position = touchPosition;
        Vector3 worldPos = GetFirstEntityComponent<CustomStaticAutoDepth>().RepositionTransform.position;

        // The tray button test is given the item's child box colliders, while the tray area test
        // uses only the touch position.
        Collider2D[] colliders = GetComponentsInChildren<BoxCollider2D>();

        Telemetry.Garden_Gift_Moved();

        // Dropping over the tray takes the item out of the garden, runs the drag-back callback,
        // and scrolls the tray to the asset named from the decoration type.
        if (SingletonComponent<TreasureChestManager>.Instance.IsOverlappingTrayButton(colliders) || SingletonComponent<TreasureChestManager>.Instance.IsOverlappingTray(touchPosition))
        {
            AudioManager.Instance.PlaySFX("SSCCG_IG_SeedBagRelease");
            GardenManager.Instance.RemoveGardenItem(this);
            if (m_OnDragBackComplete != null)
            {
                m_OnDragBackComplete();
            }
            string asset = EnumExtensions.EnumToAssetName(DecorationType.ToString());
            SingletonComponent<TreasureChestManager>.Instance.ScrollItemController.SnapToItem(asset);
        }
        else if(!GardenManager.Instance.PlantableCollider.OverlapPoint(worldPos) &&
            GardenManager.Instance.DecorativeItemCollider.OverlapPoint(worldPos))
        {
            transform.position = touchPosition;
            // This branch covers an anchor point inside the decorative item area but outside the
            // plantable area; the snap completes through OnItemSnapped.
            SnapToCorrectPosition();
        }
        else
        {
            base.OnTouchEnd(touchPosition);
        }
        SingletonComponent<TreasureChestManager>.Instance.HideTray();
        SingletonComponent<TreasureChestManager>.Instance.RefreshTray();
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Does nothing when no particle object is assigned.
    /// </summary>
    public void ShowParticleSystem(Vector3 touchPosition)
    {
        if (m_ParticleSystemDrag != null)
        {
            Vector3 particleSysPosition = touchPosition;
            particleSysPosition.z = Z_PARTICLE_OFFSET;

            m_ParticleSystemDrag.transform.position = particleSysPosition;
            m_ParticleSystemDrag.SetActive(true);
        }
    }

    public void HideParticleSystem()
    {
        if (m_ParticleSystemDrag != null)
        {
            m_ParticleSystemDrag.SetActive(false);
        }
    }

    /// <summary>
    /// Tweens a uniform scale: for example, 1.25 targets (1.25, 1.25, 1.25) over 0.25 seconds with
    /// ease-in-out.
    /// </summary>
    public void SetScale(float scale)
    {
        iTween.ScaleTo (gameObject, iTween.Hash ("scale", Vector3.one * scale, "time", 
            DECORATIVE_ITEM_DRAG_SCALE_TIME, "easetype", iTween.EaseType.easeInOutQuad));
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Base data is applied first. When the data is not a DecorativeItemEntityData, the id and
    /// InitializeOnLoad are skipped.
    /// </summary>
    protected override void LoadFromEntityData<EntityData>(EntityData entityData)
    {
        base.LoadFromEntityData(entityData);
        DecorativeItemEntityData decorativeItemEntityData = entityData as DecorativeItemEntityData;
        if (decorativeItemEntityData != null)
        {
            m_DecorationId = decorativeItemEntityData.DecorationId;
            InitializeOnLoad();
        }
    }

    /// <summary>
    /// The voice-over check must come before DecorativeItemTelemetryPlacedEvents, because that
    /// method can clear m_IsDraggedFromTray. Save runs after the item is registered with
    /// GardenManager.
    /// </summary>
    protected override void PlaceItem()
    {
        m_InitialPosition = transform.position;
        SetScale(1f);
        GardenManager.Instance.AddDecorativeItem(this);
        Save();
        AudioManager.Instance.PlaySFX("SSCCG_PO_TreasureItemDrop");
        if (m_IsDraggedFromTray)
        {
            SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.DECORATE_PRAISE_ALL);
        }
        DecorativeItemTelemetryPlacedEvents();
        base.PlaceItem();
    }

    protected override void SetPlacedVisuals()
    {
        if (null != m_MainVisual)
        {
            SetColorAndAlpha(ALPHA_PLACED, Color.white);
            if (!string.IsNullOrEmpty(m_PlacedSpriteName))
            {
                m_MainVisual.SwitchSprite(m_PlacedSpriteName);
            }
        }
        if(null != m_Shadow)
        {
            m_Shadow.SetActive(true);
        }
    }

    /// <summary>
    /// Placement depends on whether the RepositionTransform point, not the pivot, lies inside the
    /// plantable collider.
    /// </summary>
    protected override bool CanBePlaced()
    {
        return GardenManager.Instance.PlantableCollider.OverlapPoint(GetFirstEntityComponent<CustomStaticAutoDepth>().RepositionTransform.position);
    }

    /// <summary>
    /// Keeps x and z and moves y so that the RepositionTransform lands on the anchor height. For
    /// example, with transform y 5, reposition y 3 and anchor y 4, the target is 4 + (5 - 3) = 6.
    /// </summary>
    protected void SnapToCorrectPosition()
    {
        m_InitialPosition = transform.position;
        m_InitialPosition.y = GardenManager.Instance.MaxDecorativeItemHeightAnchor.position.y;
        m_InitialPosition.y += transform.position.y - GetFirstEntityComponent<CustomStaticAutoDepth>().RepositionTransform.position.y;
        // iTween calls OnItemSnapped by name through the message callback, so renaming that method
        // breaks completion.
        iTween.MoveTo(gameObject, iTween.Hash("position", m_InitialPosition, "speed", m_SnapToVelocity, "easetype",
                                              iTween.EaseType.easeInOutQuad, "oncomplete", "OnItemSnapped",
                                              "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Calls the base handler directly to finish placement without running this class's height
    /// check again.
    /// </summary>
    protected void OnItemSnapped()
    {
        base.HandleOnItemPlaced();
    }

    /// <summary>
    /// An item whose anchor ends up above the maximum decorative height is first moved down;
    /// otherwise placement completes at once.
    /// </summary>
    protected override void HandleOnItemPlaced()
    {
        if (GetFirstEntityComponent<CustomStaticAutoDepth>().RepositionTransform.position.y > GardenManager.Instance.MaxDecorativeItemHeightAnchor.position.y)
        {
            SnapToCorrectPosition();
        }
        else
        {
            base.HandleOnItemPlaced();
        }
    }
    #endregion

    #region Private functions
    /// <summary>
    /// Runs at most once per tray drag because the flag is cleared here. The name comes from
    /// converting the enum text to an asset name, and the paid or trial event depends on the
    /// store's unlock state.
    /// </summary>
    private void DecorativeItemTelemetryPlacedEvents()
    {
        if (CanBePlaced() && m_IsDraggedFromTray)
        {
            m_IsDraggedFromTray = false;

            string name = m_DecorativeType.ToString().EnumToAssetName();
            Telemetry.Gift_Selected(name);

            if (InAppStore.Instance.IsProductUnlocked("UnlockAll"))
            {
                Telemetry.Gift_Selected_Paid(name);
            }
            else
            {
                Telemetry.Gift_Selected_Trial(name);
            }
        }
    }
    #endregion
}
