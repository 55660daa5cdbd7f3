/*
 * Runs the close-up scene that opens from either a world-map plant or an empty plantable location.
 * For a location, it loads a planting prefab; when that prefab reports a seed, it adds the plant
 * to the garden and closes. For a plant, it builds a high-resolution copy under this view and pins
 * it to the small plant's screen position while the camera zooms. In the harvest state, the scene
 * runs one of two modes: a sprinkle-drawing game, whose canvases are saved per plant and
 * photographed on confirm, or, for wish-list seeds, a basket harvest that moves the flow to
 * eating. Opening and closing both wait on the shared counter m_SequenceCount, which each panel or
 * zoom animation raises and UIPanelCallback lowers until the base sequence can run. Nearby garden
 * meshes fade with the zoom level and are restored before the base closing sequence.
 */
using TelraTia.Extensions;
using TelraTia.ScriptableObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WorldMap;
using WorldMap.Camera;
using WorldMap.Entities;
using WorldMap.Grid;

public class CustomizationView : View
{
    #region Constant
    protected const int PHOTO_WIDTH = 512;
    protected const int PHOTO_HEIGHT = 512;
    protected const string TEXTURE_SCALE_KEY = "TEXTURE_SCALE";
    protected const string PHOTO_TEXTURE_KEY = "PHOTO_TEXTURE";
    private const string SPRINKLE_GAME_PREFAB = "SprinkleGame";
    private const string PREFIX_PATH_SPRINKLE = "Sprinkle_";
    private const string HARVEST_BASKET_PREFAB = "HarvestBasket";
    private const string PLANTING_CONTEXT_PREFAB = "PlantingContext";
    private const int NODE_THRESHOLD = 5;
    private const int ENCOURAGEMENT_COUNT_MAX = 3;
    private const int NO_SPRINKLES_COUNT_MAX = 5;
    #endregion
    
    #region Public Attributes
    /// <summary>
    /// Placed over the high-resolution plant in WaitAndTakePicture and rendered into the photo
    /// saved as "&lt;EntityID&gt;_ZoomIn".
    /// </summary>
    public Camera m_PhotoCamera;
    #endregion

    #region Serialized Protected Attributes
    [SerializeField]
    private Shader m_ColorRampShader;
    [SerializeField]
    private ResourceAssetLoader.Loader m_Loader;
    [SerializeField]
    protected UIPanel m_ConfirmationPanel;
    [SerializeField]
    protected UIButton m_ConfirmationButton;
    #endregion

    #region Protected Attributes
    protected PlantableLocationEntity m_ZoomedOutPlantableLocation;
    protected WorldMap.Entities.PlantEntity m_SmallPlantEntity;
    /// <summary>
    /// Number of opening or closing steps still pending. Each started panel animation or zoom adds
    /// one and UIPanelCallback removes one, so the base sequence runs only when the count reaches
    /// zero.
    /// </summary>
    protected int m_SequenceCount;
    protected bool m_WaitForSeedPlantedTransition;
    /// <summary>
    /// Set when at least one canvas had no saved texture on disk. While it is set and no stroke has
    /// been placed, the confirmation button closes without taking a photo.
    /// </summary>
    protected bool m_IsFirstTimeDoingSprinkles;
    /// <summary>
    /// Set by OnAllItemsHarvested. It makes StartClosingSequence skip the zoom-out and panel
    /// hiding.
    /// </summary>
    protected bool m_IsGoingToEating;
    protected bool m_IsZoomingIn;
    protected bool m_IsZoomingOut;
    /// <summary>
    /// Current duration of the inactivity timer: FIRST_INACTIVITY_TIMEOUT after each stroke and
    /// REGULAR_INACTIVITY_TIMEOUT after each nudge.
    /// </summary>
    protected float m_InactivityTimeout;
    protected const float BLUR_TIME = 0.5f;
    /// <summary>
    /// Ten seconds is both the delay before the first confirmation-button nudge after a stroke and
    /// the pre-delay of the drag hints in ShowWishCompletionHints.
    /// </summary>
    protected const float FIRST_INACTIVITY_TIMEOUT = 10.0f;
    protected const float REGULAR_INACTIVITY_TIMEOUT = 30.0f;
    protected const float SPRINKLE_INACTIVITY_TIMEOUT = 60.0f;
    protected const float SPRINKLE_HINT_TIMEOUT = 5.0f;
    protected Timer m_InactivityTimer;
    protected Timer m_SprinklesHintTimer;
    /// <summary>
    /// Becomes true on the first finished canvas stroke and is never reset in this class. It gates
    /// the inactivity nudges and is passed to the flow as "SprinkleCompletion".
    /// </summary>
    protected bool m_IsFirstSprinklePlaced;
    protected TelraTia.Extensions.StoppableCoroutine m_TakePictureCoroutine;
    [SerializeField]
    private SprinklesCanvas[] m_Canvas;
    protected SprinkleTrayController m_StickerTray;
    protected HarvestBasket m_Basket;
    /// <summary>
    /// After InstantiateHighResPlant, this is the context of the high-resolution copy, not of the
    /// world-map plant. The sprinkle threshold, for example, is computed on this one but stored on
    /// m_SmallPlantEntity's context.
    /// </summary>
    private PlantContext m_PlantContext;
    private PlantingContext m_PlantingContext;
    /// <summary>
    /// Offset passed to both drag hints in ShowWishCompletionHints.
    /// </summary>
    private readonly Vector3 WISH_COMPLETION_HINT_POSITION_OFFSET = new Vector3(0, 50, -500);
    /// <summary>
    /// Copy of the load parameters, forwarded unchanged with GO_TO_EATING.
    /// </summary>
    private Dictionary<string, object> m_EatingParameters = new Dictionary<string, object>();
    /// <summary>
    /// Mesh renderers of nearby garden entities collected by GetFadeItems; their material alpha
    /// follows the camera zoom.
    /// </summary>
    private List<MeshRenderer> m_ItemsToFade = new List<MeshRenderer>();
    #endregion

    #region Init
    protected override void Awake()
    {
        base.Awake();

        // Starts with zero duration; it only counts once OnCanvasTouchEnded starts it with a real
        // timeout.
        m_InactivityTimer = new Timer(0);
        m_SprinklesHintTimer = new Timer(SPRINKLE_HINT_TIMEOUT);
        // When the 5 s timer ends it shows the drag hint, and PlaySprinkleHint restarts the timer,
        // so the hint repeats until OnCanvasTouchStarted stops it.
        m_SprinklesHintTimer.m_OnDone = PlaySprinkleHint;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The canvas group observer and the all-harvested callback both point back at this view,
        // so they are detached if the copy is still harvesting when the view is destroyed.
        if(m_PlantContext != null && m_PlantContext.CurrentState is HarvestState)
        {
            (m_PlantContext.CurrentState as HarvestState).CanvasGroup.UnregisterObserver(this);
            (m_PlantContext.CurrentState as HarvestState).m_OnAllItemsHarvested = null;
        }

        if(null != m_PlantingContext)
        {
            m_PlantingContext.UnregisterObserver(this);
        }
    }
    
    #endregion

    #region Updates
    protected void Update()
    {
        // Waits for the copy's current state to report done, then advances the world-map plant to
        // the next state id and closes. The flag is cleared first so this runs once.
        if(m_WaitForSeedPlantedTransition && null != m_PlantContext && null != m_PlantContext.CurrentState && m_PlantContext.CurrentState.IsDone)
        {
            m_WaitForSeedPlantedTransition = false;

            m_SmallPlantEntity.PlantContext.SetCurrentState(m_PlantContext.CurrentState.GetNextStateId());

            Close();
        }

        // Both zoom directions use the same mapping: alpha is 1 minus the zoom level, so a zoom
        // level of 0.25 draws nearby meshes at 0.75 alpha and a level of 1 makes them invisible.
        if(m_IsZoomingIn)
        {
            float t = 1.0f - CustomCameraContext.Instance.CurrentZoomLevel;
            SetItemsToFadeAlpha(t);
        }

        if(m_IsZoomingOut)
        {
            float t = 1.0f - CustomCameraContext.Instance.CurrentZoomLevel;
            SetItemsToFadeAlpha(t);
        }

        // Nudges start only after the first stroke and only while the copy's sprinkle canvases
        // accept input. The cast relies on IsInHarvestState meaning the current state is a
        // HarvestState.
        if(m_IsFirstSprinklePlaced && m_InactivityTimer != null && m_PlantContext != null && m_PlantContext.PlantEntity.IsInHarvestState && (m_PlantContext.CurrentState as HarvestState).CanvasGroup.IsEnabled)
        {
            m_InactivityTimer.Update();

            // With no input, the nudges come 10 s after the last stroke and then every 30 s,
            // because the timer restarts with REGULAR_INACTIVITY_TIMEOUT here.
            if(m_InactivityTimer.IsDone)
            {
                m_ConfirmationButton.GetComponentInChildren<PulseHint>().StartPulsing(true, false, false);
                m_InactivityTimeout = REGULAR_INACTIVITY_TIMEOUT;
                m_InactivityTimer.Start(m_InactivityTimeout);
            }
        }


        // Ticks every frame whatever the state; PlaySprinkleHint fires when it ends.
        m_SprinklesHintTimer.Update();
    }
    #endregion

    protected override void OnFocusLost()
    {
        base.OnFocusLost();

        InactivityVOController.Instance.StopInactivityTimers();
    }

    #region ViewLoaded
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        // The confirmation button either saves a photo and then closes, or closes directly (see
        // TakePicture).
        m_ConfirmationButton.ButtonFiredResponse += TakePicture;

        m_EatingParameters = new Dictionary<string, object>(parameters);

        if (parameters.ContainsKey("TAPPABLE_PLANT_LOCATION_KEY"))
        {
            if (parameters["TAPPABLE_PLANT_LOCATION_KEY"] is WorldMap.Entities.PlantEntity)
            {
                m_SmallPlantEntity = (WorldMap.Entities.PlantEntity)parameters["TAPPABLE_PLANT_LOCATION_KEY"];
                m_SmallPlantEntity.TurnOffPlantForCustomizationScene();
                m_PlantContext = m_SmallPlantEntity.PlantContext;

                // Replaces m_PlantContext with the copy's context; the world-map plant's context
                // stays reachable through m_SmallPlantEntity.PlantContext.
                InstantiateHighResPlant();

                // Canvases and the sprinkle or basket UI are set up only for harvest-state plants;
                // other states just show the copy.
                if(m_SmallPlantEntity.IsInHarvestState)
                {
                    InitCustomizationCanvas();
                }
            }
            else if(parameters["TAPPABLE_PLANT_LOCATION_KEY"] is PlantableLocationEntity)
            {
                // A PlantingContext prefab is loaded under this view, and its notification reaches
                // OnSeedPlanted through OnNotify.
                m_ZoomedOutPlantableLocation = (PlantableLocationEntity)parameters["TAPPABLE_PLANT_LOCATION_KEY"];
                m_PlantingContext = m_Loader.LoadAndAssignAssetAsChildren(PLANTING_CONTEXT_PREFAB, gameObject.transform, true, false, false).GetComponent<PlantingContext>();
                m_ZoomedOutPlantableLocation.TurnOffHole();

                m_PlantingContext.RegisterObserver(this);
            }
        }

        AudioManager.Instance.ResumeVOSFX();
    }
    protected void InitCustomizationCanvas()
    {
        // Only called for harvest-state plants, so the cast is expected to succeed.
        HarvestState harvestState = m_PlantContext.CurrentState as HarvestState;

        m_Canvas = harvestState.Canvases;

        // Wish-list seeds are harvested into a basket instead of decorated. Their canvases get
        // blank textures and are disabled, and SetSprinkleEnable(false) switches harvesting on.
        if(AchievementManager.Instance.IsOnWishList(m_SmallPlantEntity.SeedData))
        {
            m_Basket = m_Loader.LoadAndAssignAssetAsChildren(HARVEST_BASKET_PREFAB, gameObject.transform, true, false, false).GetComponent<HarvestBasket>();
            m_Basket.RegisterObserver(this);
            m_Basket.SetSprite(AchievementManager.Instance.GetFirstWishContainingSeed(m_SmallPlantEntity.SeedData).m_Character);
            
            harvestState.SetHarvestBasket(m_Basket);

            // When every item is in the basket, OnAllItemsHarvested moves the flow to eating.
            harvestState.m_OnAllItemsHarvested = OnAllItemsHarvested;

            for(int i = 0; i < m_Canvas.Length; ++i)
            {
                m_Canvas[i].CanvasTexture = Canvas.CreateCanvasTexture(m_Canvas[i].m_CanvasSize, m_Canvas[i].m_CanvasSize, m_Canvas[i].m_AllowReadWriteOnCanvasTexture);
                m_Canvas[i].Clear();
                m_Canvas[i].IsEnabled = false;
            }

            SetSprinkleEnable(false);
        }
        else
        {
            // In decoration mode, stroke start and end events drive the inactivity timer, the
            // hints and the sprinkle threshold.
            if(harvestState.CanvasGroup != null)
            {
                harvestState.CanvasGroup.m_OnCanvasTouchEnded += OnCanvasTouchEnded;
                harvestState.CanvasGroup.m_OnCanvasTouchStarted += OnCanvasTouchStarted;
                harvestState.CanvasGroup.gameObject.SetActive(true);
            }

            GameObject sprinkleGame = m_Loader.LoadAndAssignAssetAsChildren(SPRINKLE_GAME_PREFAB, gameObject.transform, true, false, false);
            
            // Initialize the pickup object specific settings
            sprinkleGame.GetComponentInChildren<SprinkleItemManager>().m_Canvases = m_Canvas;
            ScrollItemController scrollItemController = sprinkleGame.GetComponentInChildren<ScrollItemController>();
            // The scroll's selected item is highlighted and supplies the starting brush texture
            // and colour for every canvas.
            RevealColourScrollDataItem scrollDataItem = (RevealColourScrollDataItem)scrollItemController.GetSelectedComponent();

            scrollItemController.ScrollData.HighlightItem(scrollDataItem.ItemId);

            for(int i = 0; i < m_Canvas.Length; ++i)
            {
                m_Canvas[i].IsEnabled = true;
                m_Canvas[i].BrushTexture = scrollDataItem.m_BrushTexture;
                m_Canvas[i].BrushColor = scrollDataItem.m_BrushColour;

                // Saved drawings are keyed "<EntityID>_<canvas index>", the same names
                // SaveSprinkleTextures writes; entity "P7" with two canvases uses "P7_0" and
                // "P7_1".
                string s = m_PlantContext.PlantEntity.EntityID + "_" + i;
                Texture2D result = ImageManager.LoadTextureFromDisk(GameConstants.SPRINKLES_IMAGES_PATH, s);

                if(result != null)
                {
                    m_Canvas[i].CanvasTexture = result;
                }
                else
                {
                    // A single missing file marks the session as a first decoration, even if other
                    // canvases loaded.
                    m_IsFirstTimeDoingSprinkles = true;
                    m_Canvas[i].CanvasTexture = Canvas.CreateCanvasTexture(m_Canvas[i].m_CanvasSize, m_Canvas[i].m_CanvasSize, m_Canvas[i].m_AllowReadWriteOnCanvasTexture);
                    m_Canvas[i].Clear();
                }
            }

            List<RevealColourScrollDataItem> revealColorsItemList = new List<RevealColourScrollDataItem>(sprinkleGame.GetComponentsInChildren<RevealColourScrollDataItem>());

            // Each colour item is initialised with this plant's treat type.
            revealColorsItemList.ForEach(x =>
            {
                x.Init(m_SmallPlantEntity.SeedData.m_Treat);
            });

            m_StickerTray = sprinkleGame.GetComponentInChildren<SprinkleTrayController>();
        }
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// Zoom centre priority is the plantable location's centre, else the plant's ZoomCenter,
    /// replaced by HarvestZoomCenter for harvest-state plants when it is set. The centre stays zero
    /// only if neither object exists.
    /// </summary>
    protected override void StartOpeningSequence()
    {
        // This will the center point to use for the zoom
        Vector3 TargetCenter = Vector3.zero; 
        

        // This step is for zooming in to the plantable location
        if (m_ZoomedOutPlantableLocation != null)
        {
            TargetCenter = m_ZoomedOutPlantableLocation.Center;
        }
        // Zoom into the plant entity itself
        else if (null != m_SmallPlantEntity)
        {
            TargetCenter = m_SmallPlantEntity.ZoomCenter.position;

            if (m_SmallPlantEntity.IsInHarvestState && null != m_SmallPlantEntity.HarvestZoomCenter)
            {
                TargetCenter = m_SmallPlantEntity.HarvestZoomCenter.position;
            }
        }


        // OnZoomInComplete runs when the zoom ends. base.StartOpeningSequence is deferred until
        // UIPanelCallback sees every started animation finish.
        CustomCameraContext.Instance.ZoomTo(TargetCenter, OnZoomInComplete, GenericFunctions.GetZoomOutOrthographicSize(m_SmallPlantEntity));
        
        m_IsZoomingIn = true;
        // Nearby meshes are collected once, at the start of the zoom; Update fades them while
        // m_IsZoomingIn is set.
        GetFadeItems();

        // Re-pins the copy to the small plant on every camera late update during the zoom; the
        // hook is removed in OnZoomInComplete.
        CustomCameraContext.Instance.m_OnLateUpdate += UpdateHighResPlantPosition;

        AudioManager.Instance.PlaySFX("SSCCG_IG_ZoomIn");
    }

    /// <summary>
    /// A photo is taken only for harvest-state plants, and only once a first decoration has at
    /// least one stroke; every other case closes straight away.
    /// </summary>
    protected void TakePicture()
    {
        if(m_PlantContext != null && m_PlantContext.PlantEntity != null && m_SmallPlantEntity.IsInHarvestState)
        {
            // Ensures that the user cannot go straight to eating until they have customized their treat.
            if(!m_IsFirstTimeDoingSprinkles || m_IsFirstSprinklePlaced)
            {
                // A repeated press restarts the capture instead of running two at once.
                if(m_TakePictureCoroutine != null)
                {
                    m_TakePictureCoroutine.Stop();
                    m_TakePictureCoroutine = null;
                }

                m_TakePictureCoroutine = this.StartStoppableCoroutine(WaitAndTakePicture());
            }
            else
            {
                Close();
            }
        }
        else
        {
            Close();
        }
    }

    protected override void StartClosingSequence()
    {
        // For harvest-state plants, drawings are saved before the canvas group is hidden.
        if(null != m_SmallPlantEntity && m_SmallPlantEntity.IsInHarvestState)
        {
            // The wish-list flow (the one with a basket) holds blank canvases, which must not
            // replace the drawings saved on disk.
            if(null == m_Basket)
            {
                SaveSprinkleTextures();
            }

            if(null != (m_PlantContext.CurrentState as HarvestState).CanvasGroup)
            {
                (m_PlantContext.CurrentState as HarvestState).CanvasGroup.gameObject.SetActive(false);
            }
        }

        // The hint's replay callback points at this view's tray and plant, so it is cleared too.
        HintController.Instance.StopHint(true);

        // Restarts from zero; each step below that will later call UIPanelCallback(true) adds one.
        m_SequenceCount = 0;

        // Example: with the confirmation panel shown, the tray open and no basket, the count
        // becomes 1 + 1 + 1 for the zoom = 3. The two panel callbacks and OnZoomOutComplete bring
        // it to 0, and OnSequenceClose runs.
        if (!m_IsGoingToEating)
        {
            if (!m_ConfirmationPanel.IsHidden)
            {
                m_ConfirmationPanel.PanelAnimationComplete = UIPanelCallback;
                ++m_SequenceCount;
                m_ConfirmationPanel.Hide();
            }

            if (null != m_StickerTray && false == m_StickerTray.IsTrayClosed)
            {
                m_StickerTray.TrayPanel.PanelAnimationComplete = UIPanelCallback;
                ++m_SequenceCount;
                m_StickerTray.CloseTray();
            }

            if (null != m_PlantingContext && null == m_PlantingContext.CurrentState)
            {
                m_PlantingContext.m_PlantableLocation.gameObject.SetActive(false);
            }

            if(m_Basket != null)
            {
                m_SequenceCount += m_Basket.Hide(UIPanelCallback);
            }

            ++m_SequenceCount;
            // OnZoomOutComplete consumes the one count added for the zoom.
            CustomCameraContext.Instance.m_OnZoomOutDone += OnZoomOutComplete;
            CustomCameraContext.Instance.ZoomOut();
            m_IsZoomingOut = true;

            CustomCameraContext.Instance.m_OnLateUpdate += UpdateHighResPlantPosition;

            AudioManager.Instance.PlaySFX("SSCCG_IG_ZoomOut");
        }
        else
        {
            // Going to eating skips the zoom-out. With a basket, the close waits for its hide
            // animations; without one, the base closing sequence starts at once.
            if (m_Basket != null)
            {
                m_SequenceCount += m_Basket.Hide(UIPanelCallback);
            }
            else
            {
                OnSequenceClose();
            }
        }
    }

    /// <summary>
    /// Calls UIPanelCallback(true) first, so if the zoom was the last pending step, the base
    /// closing sequence starts before the world-map objects below are turned back on.
    /// </summary>
    protected void OnZoomOutComplete()
    {
        UIPanelCallback(true);
        m_IsZoomingOut = false;

        // Restores the hole and location hidden while zoomed in, and forces a thought bubble for a
        // plant created there.
        if(m_ZoomedOutPlantableLocation != null)
        {
            m_ZoomedOutPlantableLocation.TurnOnHole();
            m_ZoomedOutPlantableLocation.gameObject.SetActive(true);

            if(m_SmallPlantEntity != null)
            {
                ThoughtBubbleManager.Instance.OnPlantEntityForceShowThoughtBubble(m_SmallPlantEntity);
            }
        }

        if(null != m_SmallPlantEntity)
        {
            m_SmallPlantEntity.TurnOnPlantAfterCustomizationScene();
            m_SmallPlantEntity.gameObject.SetActive(true);

            // Seed-state plants show their thought bubble again when the scene closes.
            if (m_SmallPlantEntity != null && m_SmallPlantEntity.PlantContext.CurrentState is SeedState)
            {
                ThoughtBubbleManager.Instance.OnPlantEntityForceShowThoughtBubble(m_SmallPlantEntity);
            }
        }
        // Unhooks the per-frame follow, then places the copy once more for the final camera
        // position.
        CustomCameraContext.Instance.m_OnLateUpdate -= UpdateHighResPlantPosition;
        UpdateHighResPlantPosition();
    }
    #endregion

    #region Private Methods

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        // Planting context notifications carry the planted SeedData as their args.
        if(subject == m_PlantingContext)
        {
            OnSeedPlanted((SeedData)args);
        }

        // Any basket notification for a wish-list seed clears the first-completable-wish flag,
        // which ends the plant-to-wish-icon hint in ShowWishCompletionHints.
        if(subject == m_Basket && AchievementManager.Instance.IsOnWishList(m_SmallPlantEntity.SeedData))
        {
            SaveManager.Instance.IsFirstCompletableWish = false;
        }
    }

    /// <summary>
    /// Writes each canvas under "&lt;EntityID&gt;_&lt;index&gt;", the names InitCustomizationCanvas
    /// loads on the next visit. RefreshTexture is called on each canvas just before its texture is
    /// written.
    /// </summary>
    private void SaveSprinkleTextures()
    {
        for (int i = 0; i < m_Canvas.Length; ++i)
        {
            string s = m_PlantContext.PlantEntity.EntityID + "_" + i;
            m_Canvas[i].RefreshTexture();
            ImageManager.SaveTextureToDisk(GameConstants.SPRINKLES_IMAGES_PATH, s, m_Canvas[i].CanvasTexture);
        }
    }

    /// <summary>
    /// The count starts at 1 for the UIPanelCallback(false) at the end, so opening finishes at once
    /// when no animation starts, or after the last one otherwise. Example: a wish-list harvest
    /// whose ShowAll returns 2 goes 1 → 3 → 2 at the end here, and the two basket callbacks bring
    /// it to 0.
    /// </summary>
    protected void OnZoomInComplete()
    {
        CustomCameraContext.Instance.m_OnZoomInDone -= OnZoomInComplete;
        m_IsZoomingIn = false;
        m_SequenceCount = 1;

        // Planting flow: the zoomed-out location is hidden and the planting context takes over.
        if (null == m_SmallPlantEntity)
        {
            // Hide the ui used for the planting location
            if(m_ZoomedOutPlantableLocation != null)
            {
                m_ZoomedOutPlantableLocation.gameObject.SetActive(false);
            }

            if(m_PlantingContext != null)
            {
                m_PlantingContext.StartPlanting();
            }
        }
        else
        {

            // The world-map plant is hidden so only the high-resolution copy shows.
            m_SmallPlantEntity.gameObject.SetActive(false);

            if (m_SmallPlantEntity.IsInHarvestState)
            {
                bool shouldShowTray = true;

                ((HarvestState)m_PlantContext.CurrentState).GenerateCanvasCheckpoints();

                if(AchievementManager.Instance.IsOnWishList(m_SmallPlantEntity.SeedData))
                {
                    InactivityVOController.Instance.PlayVO(VOData.WISH_HARVEST_TAP_02);

                    // A wish-list harvest is never treated as a first decoration.
                    if(m_IsFirstTimeDoingSprinkles)
                    {
                        m_IsFirstTimeDoingSprinkles = false;
                    }

                    SetSprinkleEnable(false);

                    shouldShowTray = false;
                    m_SequenceCount += m_Basket.ShowAll(UIPanelCallback);
                }
                else
                {
                    InactivityVOController.Instance.PlayVO(VOData.SPRINKLES_INTRO_ALL);
                }
                
                if (shouldShowTray == true)
                {
                    // The tray's open animation counts as one pending step.
                    m_StickerTray.TrayPanel.PanelAnimationComplete = UIPanelCallback;
                    ++m_SequenceCount;
                    m_StickerTray.OpenTray();

                    SetSprinkleEnable(true);
                }
            }
        }

        UIPanelCallback(false);
        CustomCameraContext.Instance.m_OnLateUpdate -= UpdateHighResPlantPosition;
        UpdateHighResPlantPosition();

        // The view subscribes to the harvest canvas group only once zoomed in; OnDestroy
        // unsubscribes it.
        if(m_PlantContext != null && m_PlantContext.CurrentState is HarvestState)
        {
            (m_PlantContext.CurrentState as HarvestState).CanvasGroup.RegisterObserver(this);
        }
    }

    /// <summary>
    /// Shared completion callback for panels, basket and zoom. Calls that arrive while the count is
    /// above zero only decrement it. At zero, hidden == false finishes opening (hints, then
    /// base.StartOpeningSequence) and hidden == true runs OnSequenceClose.
    /// </summary>
    protected void UIPanelCallback(bool hidden)
    {
        --m_SequenceCount;

        if (0 == m_SequenceCount)
        {
            if (false == hidden)
            {
                // In the planting flow m_PlantContext is null, and ShowWishCompletionHints then
                // shows nothing, since each of its branches needs a plant context or basket.
                if(m_PlantContext == null || m_PlantContext.CurrentState is HarvestState)
                {
                    ShowWishCompletionHints();
                }

                // The sprinkle hint is only for decoration, not wish-list harvests; it also starts
                // the repeating hint timer.
                if (m_PlantContext != null && m_PlantContext.PlantEntity.IsInHarvestState && !AchievementManager.Instance.IsOnWishList(m_PlantContext.PlantEntity.SeedData))
                {
                    PlaySprinkleHint();
                }

                base.StartOpeningSequence();
            }
            else
            {
                OnSequenceClose();
            }
        }
    }

    protected void Close()
    {
        var parameters = new Dictionary<string, object>();

        // Tells the flow whether at least one stroke was placed.
        parameters.Add("SprinkleCompletion", m_IsFirstSprinklePlaced);

        FlowManager.Instance.TriggerAction("CLOSE", parameters);
    }

    protected void OnSequenceClose()
    {
        // Restores full alpha on the faded meshes before the base close, so the garden is not left
        // transparent.
        SetItemsToFadeAlpha(1);
        base.StartClosingSequence();
    }

    protected void OnSeedPlanted(SeedData seedData)
    {
        AudioManager.Instance.PlaySFX("SSCCG_IG_SeedFall");
        
        // The new plant is later shifted by Center minus SpawnPosition: with a centre of (100, 50)
        // and a spawn position of (110, 60), it moves by (-10, -10).
        WorldMap.Entities.PlantEntity createdPlant = GardenManager.Instance.AddPlant(m_ZoomedOutPlantableLocation.Center, seedData);

        createdPlant.PlantContext.ForceInit();

        m_SmallPlantEntity = createdPlant;
        SaveManager.Instance.TotalSeedsPlanted++;

        // This will snap the small plant to the center of the plantable location point
        createdPlant.transform.position += m_ZoomedOutPlantableLocation.Center - createdPlant.SpawnPosition;

        // This will ensure that the depth is correct after position is changed
        CustomStaticAutoDepth customAutoDepth = createdPlant.GetFirstEntityComponent<CustomStaticAutoDepth>();

        customAutoDepth.Reposition();

        // Builds the copy for the new plant and points m_PlantContext at it; both contexts are
        // then forced into the seed state.
        InstantiateHighResPlant();
        UpdateHighResPlantPosition();

        m_PlantContext.SetCurrentState(eEntityStateId.SEED_STATE);
        m_SmallPlantEntity.PlantContext.SetCurrentState(eEntityStateId.SEED_STATE);

        // The location entity is destroyed once the plant has taken its place.
        Destroy(m_ZoomedOutPlantableLocation.gameObject);

        FlowManager.Instance.TriggerAction("CLOSE");
    }

    /// <summary>
    /// Two cases. For the first completable wish, the hint drags from the copy toward the wish
    /// icon. Otherwise, for a harvest-state plant with a tray, it drags from the tray to the copy.
    /// Both hints wait FIRST_INACTIVITY_TIMEOUT before appearing.
    /// </summary>
    protected void ShowWishCompletionHints()
    {
        System.Action hintTimer = null;

        if (SaveManager.Instance.IsFirstCompletableWish && null != m_PlantContext && m_SmallPlantEntity != null && AchievementManager.Instance.IsOnWishList(m_SmallPlantEntity.SeedData))
        {
            hintTimer = () =>
                HintController.Instance.ShowHint(
                HintController.eHintType.DRAG
                , m_PlantContext.PlantEntity.transform
                , WISH_COMPLETION_HINT_POSITION_OFFSET
                , null
                , HintController.Instance.WishIconTransform
                , true
                , preDelay: FIRST_INACTIVITY_TIMEOUT, isHandlingPauseManager: false);
        }
        else if (null != m_PlantContext && m_SmallPlantEntity != null && m_SmallPlantEntity.IsInHarvestState && null != m_StickerTray)
        {
            hintTimer = () => HintController.Instance.ShowHint(HintController.eHintType.DRAG, m_StickerTray.TrayPanel.transform, WISH_COMPLETION_HINT_POSITION_OFFSET, null, m_PlantContext.PlantEntity.transform, preDelay: FIRST_INACTIVITY_TIMEOUT, isHandlingPauseManager: false);
        }

        if(hintTimer != null)
        {
            // The same action is stored as OnHintStopped so the controller can show it again;
            // StartClosingSequence clears it with StopHint(true).
            HintController.Instance.OnHintStopped = hintTimer;
            hintTimer();
        }

        // When the view reopens with the sprinkle threshold already reached, the basket pulses
        // again.
        if(null != m_Basket && null != m_SmallPlantEntity && m_SmallPlantEntity.IsInHarvestState && ((HarvestState)m_SmallPlantEntity.PlantContext.CurrentState).SprinkleThresholdReached)
        {
            m_Basket.Pulse();
        }
    }

    /// <summary>
    /// Builds the copy from the small plant, parents it under this view at a lossy scale of 0.21,
    /// then matches its state to the small plant's.
    /// </summary>
    protected void InstantiateHighResPlant()
    {
        WorldMap.Entities.PlantEntity newPlant = GardenManager.Instance.AddBigPlant(m_SmallPlantEntity);
        newPlant.transform.parent = transform;
        newPlant.transform.SetLossyScale(new Vector3(0.21f, 0.21f, 1.0f));

        newPlant.SetPlantCanvasGroup();

        // Copy the properties that matter for the Customization scene
        m_PlantContext = newPlant.PlantContext;
        // Assets are updated before the state switch, and the new state is enabled explicitly.
        m_PlantContext.UpdateAssets(m_SmallPlantEntity.PlantContext.CurrentState.StateId);
        m_PlantContext.SetCurrentState(m_SmallPlantEntity.PlantContext.CurrentState.StateId);

        m_PlantContext.CurrentState.enabled = true;
    }

    protected void UpdateHighResPlantPosition()
    {
        // Ratio of GUI to world orthographic size; for example 384 / 768 = 0.5 gives a default
        // treat a local scale of 0.5 × 0.21 = 0.105. The copy grows as the world camera zooms in,
        // because its orthographic size shrinks.
        float orthographicMultiplier = CameraManager.Instance.GUICamera.orthographicSize / WorldMap.Camera.CameraManager.Instance.Camera.orthographicSize;

        if(null != m_PlantContext)
        {
            // Maps world position to a screen point with the world camera, then to a GUI world
            // point with the GUI camera, so the copy sits over the small plant on screen.
            Vector3 transformedScreenPosition = WorldMap.Camera.CameraManager.Instance.Camera.WorldToScreenPoint(m_SmallPlantEntity.transform.position);
            Vector3 pointInGUICamera = CameraManager.Instance.GUICamera.ScreenToWorldPoint(transformedScreenPosition);
            pointInGUICamera.z = this.transform.position.z - 10;
            m_PlantContext.PlantEntity.gameObject.transform.position = pointInGUICamera;

            float scaleFactor = 0;

            // The 0.31578 and 0.21 factors match those used in WaitAndTakePicture; seed-state
            // plants use 0.095.
            if (m_PlantContext.CurrentState.StateId == eEntityStateId.SEED_STATE)
            {
                scaleFactor = 0.095f;
            }
            else if(m_PlantContext.PlantEntity.SeedData.m_Treat == GameEnums.eTreat.EGG_CANDY || m_PlantContext.PlantEntity.SeedData.m_Treat == GameEnums.eTreat.GUMMY_BEAR || m_PlantContext.PlantEntity.SeedData.m_Treat == GameEnums.eTreat.CANDY_CANE)
            {
                scaleFactor = 0.31578f;
            }
            else 
            {
                scaleFactor = 0.21f;
            }

            m_PlantContext.PlantEntity.gameObject.transform.localScale = Vector3.one * orthographicMultiplier * scaleFactor;
        }
        else if(null != m_PlantingContext)
        {
            Vector3 transformedScreenPosition = WorldMap.Camera.CameraManager.Instance.Camera.WorldToScreenPoint(m_ZoomedOutPlantableLocation.Center);
            Vector3 pointInGUICamera = CameraManager.Instance.GUICamera.ScreenToWorldPoint(transformedScreenPosition);
            pointInGUICamera.z = m_PlantingContext.m_PlantableLocation.transform.position.z;
            m_PlantingContext.m_PlantableLocation.transform.position = pointInGUICamera;

            // The planting location uses a fixed 0.105 factor times the same ratio.
            m_PlantingContext.m_PlantableLocation.transform.localScale = Vector3.one * orthographicMultiplier * 0.105f;
        }
    }

    /// <summary>
    /// Sprinkling and harvesting exclude each other: enabling the canvas group turns harvesting
    /// off, and the reverse. Requires a HarvestState current state.
    /// </summary>
    protected void SetSprinkleEnable(bool sprinkleEnable)
    {
        bool hide = !sprinkleEnable;
        HarvestState tempHarvestState = (HarvestState)m_PlantContext.CurrentState;

        if (null != tempHarvestState.CanvasGroup)
        {
            tempHarvestState.CanvasGroup.gameObject.SetActive(sprinkleEnable);
            tempHarvestState.CanvasGroup.IsEnabled = sprinkleEnable;
        }

        tempHarvestState.SetHarvestable(hide);
    }

    /// <summary>
    /// Records the seed, marks the world-map plant's harvest done, hides the harvest object and
    /// saves. m_IsGoingToEating then makes StartClosingSequence skip the zoom-out.
    /// </summary>
    protected void OnAllItemsHarvested()
    {
        SeedData seedData = m_SmallPlantEntity.SeedData;
        AchievementManager.Instance.AddHarvestedSeed(seedData);

        Telemetry.CandyTree_TapCandyToBasket();

        m_SmallPlantEntity.PlantContext.CurrentState.IsDone = true;
        ((HarvestState)m_SmallPlantEntity.PlantContext.CurrentState).HideHarvestObject();
        m_SmallPlantEntity.Save();

        m_IsGoingToEating = true;
        
        FlowManager.Instance.TriggerAction("GO_TO_EATING", m_EatingParameters);
    }

    /// <summary>
    /// Waits for the end of the frame, moves the canvases to the "Sprinkle" layer for the capture
    /// and returns them to "UI" afterwards.
    /// </summary>
    private IEnumerator WaitAndTakePicture()
    {
        yield return new WaitForEndOfFrame();

        foreach (SprinklesCanvas canvas in m_Canvas)
        {
            canvas.SetCanvasLayer("Sprinkle");
        }

        int textureSize = 256;

        float scaleFactor = 0.21f;

        if(m_PlantContext.PlantEntity.SeedData.m_Treat == GameEnums.eTreat.GUMMY_BEAR || m_PlantContext.PlantEntity.SeedData.m_Treat == GameEnums.eTreat.CANDY_CANE || m_PlantContext.PlantEntity.SeedData.m_Treat == GameEnums.eTreat.EGG_CANDY)
        {
            scaleFactor = 0.31578f;
        }

        // An orthographic size of 450 with aspect 1 frames a 900 × 900 world-unit square, rendered
        // at 256 × 256.
        m_PhotoCamera.orthographicSize = 450;
        m_PhotoCamera.aspect = 1;
        // HarvestZoomCenter's local offset is divided by scaleFactor before TransformPoint on the
        // copy; with 0.21, (0, 42) becomes (0, 200).
        Vector3 newPosition = m_PlantContext.PlantEntity.transform.TransformPoint(m_SmallPlantEntity.HarvestZoomCenter.localPosition * (1 / scaleFactor));

        newPosition.z = m_PhotoCamera.transform.position.z;
        m_PhotoCamera.transform.position = newPosition;

        Texture2D photoTexture = ImageManager.RenderToTexture(m_PhotoCamera, textureSize, textureSize, TextureFormat.ARGB32);

        string Name = m_PlantContext.PlantEntity.EntityID + "_ZoomIn";

        ImageManager.SaveTextureToDisk(GameConstants.SPRINKLES_IMAGES_PATH, Name, photoTexture);
        // The rendered texture is destroyed as soon as it is written to disk.
        Destroy(photoTexture);

        m_SmallPlantEntity.SetSprinkleSmallPlantRenderer();

        foreach (SprinklesCanvas canvas in m_Canvas)
        {
            canvas.SetCanvasLayer("UI");
        }

        Close();
    }

    private void ClearCanvases()
    {
        for (int i = 0; i < m_Canvas.Length; ++i)
        {
            m_Canvas[i].Clear();
        }
    }

    /// <summary>
    /// Gathers mesh renderers of fade entities within 500 units of the plant, or of the location
    /// when there is no plant. The plant itself, or the planting context's location, is excluded.
    /// </summary>
    private void GetFadeItems()
    {
        foreach(Entity entity in GardenManager.Instance.FadeEntities)
        {
            if ((m_SmallPlantEntity != null && entity != m_SmallPlantEntity) || (m_ZoomedOutPlantableLocation != null && m_PlantingContext != null && entity != m_PlantingContext.m_PlantableLocation))
            {
                float dist = Vector3.Distance(entity.transform.position, m_SmallPlantEntity == null ? m_ZoomedOutPlantableLocation.transform.position : m_SmallPlantEntity.transform.position);

                if (dist <= 500)
                {
                    MeshRenderer[] childrenRenderers = entity.gameObject.GetComponentsInChildren<MeshRenderer>();

                    foreach(MeshRenderer meshRenderer in childrenRenderers)
                    {
                        m_ItemsToFade.Add(meshRenderer);
                    }
                }
            }
        }


    }

    /// <summary>
    /// Destroyed renderers compare equal to null in Unity and are skipped.
    /// </summary>
    private void SetItemsToFadeAlpha(float alpha)
    {
        if(m_ItemsToFade != null)
        {
            foreach(MeshRenderer meshRenderer in m_ItemsToFade)
            {
                if(meshRenderer != null)
                {
                    Color tempColor = meshRenderer.material.color;
                    tempColor.a = alpha;
                    meshRenderer.material.color = tempColor;
                }
            }
        }
    }

    /// <summary>
    /// The first stroke shows the confirmation panel, and every stroke end restarts the 10 s nudge
    /// timer.
    /// </summary>
    private void OnCanvasTouchEnded()
    {
        if(!m_IsFirstSprinklePlaced)
        {
            m_IsFirstSprinklePlaced = true;
            m_ConfirmationPanel.Show();
        }

        m_InactivityTimeout = FIRST_INACTIVITY_TIMEOUT;
        m_InactivityTimer.Start(m_InactivityTimeout);

        // Once the small plant's flag is set, the && skips UpdateCanvasThreshold. Otherwise, the
        // threshold is computed on the copy, stored on the small plant and saved, and the
        // confirmation button pulses (or the basket, when there is one).
        if(!((HarvestState)m_SmallPlantEntity.PlantContext.CurrentState).SprinkleThresholdReached && ((HarvestState)m_PlantContext.CurrentState).UpdateCanvasThreshold())
        {
            ((HarvestState)m_SmallPlantEntity.PlantContext.CurrentState).SprinkleThresholdReached = true;
            m_SmallPlantEntity.Save();

            if(null == m_Basket)
            {
                m_ConfirmationButton.GetComponentInChildren<PulseHint>().StartPulsing(true, false, false);
            }
            else
            {
                m_Basket.Pulse();
            }
        }
    }

    /// <summary>
    /// A touch cancels the pending nudge, the repeating sprinkle hint and any shown hint, and
    /// removes the plant's thought bubble.
    /// </summary>
    private void OnCanvasTouchStarted()
    {
        if(m_InactivityTimer != null && m_InactivityTimer.IsStarted)
        {
            m_InactivityTimer.Stop();
        }

        if(m_SmallPlantEntity != null)
        {
            ThoughtBubbleManager.Instance.RemovePlantEntityWithThoughtBubbleToList(m_SmallPlantEntity);
        }

        HintController.Instance.StopHint();
        m_SprinklesHintTimer.Stop();
    }

    /// <summary>
    /// Needs at least one canvas. With two or more, the hint drags from the first canvas to the
    /// second; with one, it is a rightward drag on that canvas.
    /// </summary>
    private void PlaySprinkleHint()
    {
        if(m_Canvas.Length > 1)
        {
            HintController.Instance.ShowHint(HintController.eHintType.DRAG, m_Canvas[0].transform, new Vector3(0.0f, 0.0f, -10.0f), null, m_Canvas[1].transform, true, true, isHandlingPauseManager: false);
        }
        else
        {
            HintController.Instance.ShowHint(HintController.eHintType.DRAG, m_Canvas[0].transform, new Vector3(0.0f, 0.0f, -10.0f), GameEnums.eHintDirection.RIGHT, null, true, true, isHandlingPauseManager: false);
        }

        // Restarts the hint timer so the hint repeats until a touch stops it.
        m_SprinklesHintTimer.Start();
    }

    #endregion
}
