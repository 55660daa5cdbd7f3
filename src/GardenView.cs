/*
 * Drives the garden screen within a view flow. On load it hands audio to the world-map camera and,
 * outside a fresh session, restores a saved horizontal camera position. On open or focus gain,
 * LoadScene starts ambient audio, reacts to the view the player came from, then either routes to a
 * wish payoff or shows the UI panels, and queues voice-over lines. Panels are shown or hidden as a
 * batch, and a shared counter runs a completion callback once the panels report their animations
 * done. Pausing, losing focus or closing saves garden and wish state, stops timers and hints, and
 * hides the UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WorldMap.Grid;
using WorldMap.Entities;
using WorldMap.Camera;
using WorldMap.UI;
using PanelAnimationComplete = UIPanel.PanelAnimationCompleteDelegate;

/// <summary>
/// View that displays the Garden for the player
/// </summary>
public class GardenView : View {
    #region Consts
    const string KEY_GIFT_PAYOFF_POPUP = "GIFT_PAYOFF_POPUP";
    const string KEY_INFO_MENU = "INFO_MENU";
    const string KEY_NATIVE_MOVIE_PLAYER = "NATIVE_MOVIE_PLAYER";
    const string KEY_WISH_CUSTOMIZATION = "WISH_CUSTOMIZATION";
    const string KEY_EATING = "EATING";

    private const float DEFAULT_TITLE_LOGO_HIDE_TIME = 4f;

    private const float PROGRESSION_CUTOFF_1 = 0.33f;
    private const float PROGRESSION_CUTOFF_2 = 0.66f;

    private const float INITIAL_HIDE_BUTTON_TIMER = 10f;

	private const float INACTIVITY_TIMER = 3f;
    private const float TAP_HINT_TIMER = 5f;
    private const float DRAG_HINT_TIMER = 3f;

    private const string AMBIENT_SFX_KEY = "GardenAmbientSFX";

    private const string CAMERA_X_POS_SAVE_KEY = "WORLD_MAP_CAMERA_SAVE_KEY";
    /// <summary>
    /// Fallback look-at x that LoadCameraPosition uses when nothing has been saved under
    /// CAMERA_X_POS_SAVE_KEY.
    /// </summary>
    private const float DEFAULT_CAMERA_X_POS = 512.0f;
    #endregion

    #region Editor Fields
    [UnityEngine.SerializeField]
    protected UIButton m_OpenTreasureChestButton;
    [UnityEngine.SerializeField]
    protected UIPanel[] m_UIPanels;
    [UnityEngine.SerializeField]
    protected UIPanel m_TreasureChestButtonPanel;
    [UnityEngine.SerializeField]
    protected SeedPlantingController m_SeedPlantingController;

    public UIButton m_PrivacyPolicyButton;
    #endregion

    #region Controller Variables
    private Vector3 m_initialEntityPosition;

    private string m_FromGardenView { get; set; }
    /// <summary>
    /// Counts panel animation completions for the current batch; ShowUI and HideUI reset it to 0
    /// before starting a batch.
    /// </summary>
    private int m_UIPanelCounter;
    /// <summary>
    /// Set only by OnWishPayoffComplete and cleared at the start of every LoadScene, so OnFocusGain
    /// triggers popups only right after returning from a gift payoff.
    /// </summary>
    private bool m_ShowPopupsOnFocusGained;
    #endregion

    public UIPanel TreasureChestPanel {
        get { return m_TreasureChestButtonPanel; }
    }

    public UIButton TreasureChestButton {
        get { return m_OpenTreasureChestButton; }
    }

    #region Event Handling
    protected override void Awake() {
        base.Awake();

        NativeApp.SetListener(this);
    }

    protected void OnApplicationPause(bool pauseStatus) {
        // Pausing saves garden and wishes; resuming replays the welcome line only if plants exist,
        // this view is still current, and FROM is set to something other than the eating view.
        if (pauseStatus == true) {
            GardenManager.Instance.SaveGarden();
            AchievementManager.Instance.SaveWishes();
        }
        else if (GardenManager.Instance.PlantEntities.Count > 0
                 && FlowManager.Instance.CurrentView is GardenView
                 && m_Parameters["FROM"] != null && !m_Parameters["FROM"].Equals(KEY_EATING)) {

            SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.GARDEN_WELCOME_GENERAL_02);
        }
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters) {
        base.OnViewLoaded(parameters);

        m_FromGardenView = FlowManager.Instance.FromViewKey;

        // The main camera stays off while the garden shows and is switched back on in
        // OnViewClosed; the world-map camera's listener is enabled so sound is heard from it.
        CameraManager.Instance.MainCamera.gameObject.SetActive(false);

        WorldMap.Camera.CameraManager.Instance.Camera.GetComponent<AudioListener>().enabled = true;

        // A fresh session keeps the camera where it is; any other arrival restores the saved x
        // position.
        if (IsNewSession() == false) {
            LoadCameraPosition();
        }
    }

    public override void OpenView(Dictionary<string, object> parameters) {
        base.OpenView(parameters);

        LoadScene();
    }

    public override void OnNotify(ISubject subject, object args) {
        base.OnNotify(subject, args);

        // The tray toggles only while it is not already moving, so a press mid-animation is
        // ignored; all touches are cancelled first so the press does not continue as a garden
        // touch.
        if (m_OpenTreasureChestButton.IsDown(subject, args)) {
            Telemetry.StrawberrySafe_Tapped();
            TouchManager.Instance.CancelAllTouches();
            if (SingletonComponent<TreasureChestManager>.Instance.IsMoving == false) {
                SingletonComponent<TreasureChestManager>.Instance.ToggleTray();
            }
        }
        if (m_PrivacyPolicyButton.IsFired(subject, args)) {
            ///Telemetry call
            Telemetry.MainMenu_PrivacyPolicy();
            // The privacy page opens in a native web view only when the internet is reachable;
            // otherwise a no-internet popup is shown.
            if (LandanoInternetReachability.Instance.IsInternetReachable) {
                NativeWebViewManager.NativeWebViewShowView("http://www.gamemaker.example/?p=privacy&hide_topbar=yes");
            } else {
                GenericFunctions.ShowNoInternetPopup();
            }
        }
    }

    /// <summary>
    /// Each panel calls this from its completion delegate. With 3 panels, the third call makes the
    /// counter 3, 3 &gt;= 3, and onComplete runs; because the test is &gt;=, any later call in the
    /// same batch would run it again.
    /// </summary>
    protected void OnUIPanelAnimationComplete(Action onComplete) {
        ++m_UIPanelCounter;

        if (onComplete != null && m_UIPanelCounter >= m_UIPanels.Length) {
            onComplete();
        }
    }
    #endregion

    #region View Callbacks
    protected override void OnViewClosed() {
        AudioManager.Instance.StopLoopingSFX(AMBIENT_SFX_KEY);

        SingletonComponent<InactivityVOController>.Instance.StopInactivityTimers();

        MoreAppsManager.Instance.HideMoreAppsButtonImmediately();

        GardenManager.Instance.SaveGarden();
        // The main camera is re-enabled and the camera x saved before the base close handler runs.
        CameraManager.Instance.MainCamera.gameObject.SetActive(true);

        SaveCameraPosition();

        SingletonComponent<HintController>.Instance.StopHint();

        base.OnViewClosed();
    }

    protected override void OnViewOpened() {
        base.OnViewOpened();

        // The flag is set before the hint is shown, so the tap hint appears once across all later
        // openings.
        if (SaveManager.Instance.IsFirstTapHintSeen == false) {
            SaveManager.Instance.IsFirstTapHintSeen = true;

            SingletonComponent<HintController>.Instance.ShowHint(HintController.eHintType.TAP,
                                  GardenManager.Instance.TapHintTarget,
                                  new Vector3(0.0f, 0.0f, -100.0f),
                                  GameEnums.eHintDirection.UP,
                                  null,
                                  true,
                                  true,
                                  TAP_HINT_TIMER);
        }
    }

    protected override void OnFocusLost() {
        PauseManager.Instance.Pause();

        SingletonComponent<InactivityVOController>.Instance.StopInactivityTimers();

        // The tray is hidden only when an ACTION parameter exists and it is not the store banner
        // popup action; with no ACTION key the tray is left as it is.
        if (m_Parameters.ContainsKey("ACTION") && !m_Parameters["ACTION"].Equals("GO_TO_STORE_BANNER_POPUP")) {
            SingletonComponent<TreasureChestManager>.Instance.HideTray();
        }

        GardenManager.Instance.SaveGarden();
        AchievementManager.Instance.SaveWishes();

        // base.OnFocusLost is deferred until every panel has finished hiding, or runs at once when
        // there are no panels.
        HideUI(base.OnFocusLost);
    }

    protected virtual void HideUI(Action onAnimationComplete = null) {
        MoreAppsManager.Instance.HideMoreAppsButton();

        // The treasure chest panel is hidden on its own and is not counted toward completion.
        if (m_TreasureChestButtonPanel != null) {
            m_TreasureChestButtonPanel.Hide(true, true);
        }

        m_UIPanelCounter = 0;
        if (m_UIPanels.Length > 0) {
            foreach (UIPanel panel in m_UIPanels) {
                // Assigning the delegate replaces any earlier one, so only this call's
                // onAnimationComplete can fire.
                panel.PanelAnimationComplete = (bool isHidden) => {OnUIPanelAnimationComplete(onAnimationComplete);};
                panel.Hide(true, true);
            }
        } else if (onAnimationComplete != null) {
            onAnimationComplete();
        }
    }

    protected override void OnFocusGain() {
        PauseManager.Instance.Resume();

        if (AudioManager.Instance.IsPlayingMusic == false && AudioManager.Instance.IsMusicMuted == false) {
            GardenManager.Instance.InitMusic();
        }

        // base.OnFocusGain is passed as the action, so FinalizeLoading runs it before a payoff or
        // after the panels finish showing; on the store banner path it is never called.
        LoadScene(base.OnFocusGain);

        if (m_SeedPlantingController != null) {
            m_SeedPlantingController.OpenSeedTrayAttempt();
        }


        // Only after a payoff return does focus gain also run the base handler here and trigger
        // pending popups.
        if (m_ShowPopupsOnFocusGained) {
            base.OnFocusGain();

            GenericFunctions.TriggerPopups();
        }
    }

    protected virtual void FinalizeLoading(Action action = null) {
        // A pending completed wish takes priority: the action runs immediately, then the payoff
        // hides the UI and opens the gift popup.
        if (AchievementManager.Instance.LastCompletedWish != null) {
            if (action != null) {
                action();
            }

            DoWishPayoff();
        }
        else {
            // In a new session, if TriggerStoreBanner returns true, ShowUI is skipped and the
            // action is not invoked.
            if (IsNewSession() == true && GenericFunctions.TriggerStoreBanner()) {
            } else {
                ShowUI(action);
            }
        }

    }

    /// <summary>
    /// Reached from LoadScene when FROM is the gift payoff popup, before FinalizeLoading runs.
    /// </summary>
    protected void OnWishPayoffComplete() {
        PlayPostPayoffVOs();

        m_ShowPopupsOnFocusGained = true;

        PlayTrayDragHint();
    }

    public void ShowUI(Action onComplete = null) {
        m_UIPanelCounter = 0;
        if (m_UIPanels.Length > 0) {
            foreach (UIPanel panel in m_UIPanels) {
                panel.PanelAnimationComplete = (bool isHidden) => {OnUIPanelAnimationComplete(onComplete);};

                panel.Show(true, true);
            }
        } else if (onComplete != null) {
            onComplete();
        }

        SingletonComponent<TreasureChestManager>.Instance.ShowTreasureChestButton();

        // After returning from the store banner popup, the tray is shown closed.
        if (FlowManager.Instance.FromViewKey.CompareTo("STORE_BANNER_POPUP") == 0) {
            SingletonComponent<TreasureChestManager>.Instance.HideTray();
        }

        MoreAppsManager.Instance.ShowMoreAppsButton("InGame", "Prefabs/MoreApps/MoreAppsButton");
    }

    protected void DoWishPayoff() {
        // Works on a copy so removing the chest panel leaves m_UIPanels unchanged; the delegates
        // are cleared so these hides neither advance the counter nor fire a stale callback.
        List<UIPanel> panels = new List<UIPanel>(m_UIPanels);
        panels.ForEach(x => { x.PanelAnimationComplete = null; });
        panels.Remove(m_TreasureChestButtonPanel);
        panels.ForEach(x => { x.Hide(true, true); });
        if (null != m_TreasureChestButtonPanel) {
            m_TreasureChestButtonPanel.Show(true, true);
        }
        FlowManager.Instance.TriggerAction("GO_TO_GIFT_PAYOFF_POPUP");
    }


    protected void SaveCameraPosition() {
        CustomCameraContext cam = WorldMap.Camera.CameraManager.Instance.Context as CustomCameraContext;

        if (cam != null) {
            // Only x is stored, and only when the camera context is a CustomCameraContext.
            SaveManager.Instance.Save(CAMERA_X_POS_SAVE_KEY, cam.m_WorldLookAtPosition.x);
        }
    }

    protected void LoadCameraPosition() {
        CustomCameraContext cam = WorldMap.Camera.CameraManager.Instance.Context as CustomCameraContext;

        if (cam != null) {
            Vector3 currentPosition = cam.m_WorldLookAtPosition;
            // y and z come from the current context; with nothing saved, x becomes 512.
            Vector3 newPosition = new Vector3(SaveManager.Instance.Load<float>(CAMERA_X_POS_SAVE_KEY, DEFAULT_CAMERA_X_POS), currentPosition.y, currentPosition.z);

            cam.m_WorldLookAtPosition = newPosition;
        }
    }
    #endregion

    #region Controller Functions

    private void LoadScene(Action action = null) {
		// Reset here so a later focus gain triggers popups only if this load is a payoff return.
		m_ShowPopupsOnFocusGained = false;

        AudioManager.Instance.PlayLoopingSFX(AMBIENT_SFX_KEY, "SSCCG_AMB_Sunny");

        if (m_Parameters.ContainsKey("FROM")) {
            // Arriving from the native movie player counts as app launch: launch telemetry timers
            // and settings are sent, and the "Launch" interstitial is shown.
            if (m_Parameters["FROM"].Equals(KEY_NATIVE_MOVIE_PLAYER)) {
                SetInitLaunchTelemetryEvents();
                CBWrapper.ShowInterstitial("Launch");
            }
            if (m_Parameters["FROM"].Equals(KEY_GIFT_PAYOFF_POPUP)) {
                OnWishPayoffComplete();
            }

        }

        // FinalizeLoading runs before the intro voice-overs are queued.
        FinalizeLoading(action);

        PlayIntroVOs();
    }

    private void PlayIntroVOs() {
        if (m_Parameters.ContainsKey("FROM")) {
            // Only one of these branches plays: the return line needs sprinkle completion set to
            // true, the gift payoff gets the decorate line, and otherwise the session welcome
            // plays once because its flag is cleared. GARDEN_DIG_WITH_HOLES follows whenever FROM
            // is present.
            if (m_Parameters["FROM"].Equals(KEY_WISH_CUSTOMIZATION) &&
                m_Parameters.ContainsKey("SprinkleCompletion") &&
                (bool)m_Parameters["SprinkleCompletion"]) {

                SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.GARDEN_RETURN_TO_GARDEN_ALL);
            }
            else if (m_Parameters["FROM"].Equals(KEY_GIFT_PAYOFF_POPUP)) {
                SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.DECORATE_SLIDE_ALL);
            }
            else if (SaveManager.Instance.IsNewSessionGardenVO) {
                SaveManager.Instance.IsNewSessionGardenVO = false;

                if (GardenManager.Instance.PlantEntities.Count > 0) {
                    SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.GARDEN_WELCOME_GENERAL_02);
                }
                else {
                    SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.GARDEN_WELCOME_NO_INTRO);
                }
            }

            SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.GARDEN_DIG_WITH_HOLES);
        }
    }

    private void PlayPostPayoffVOs() {
		int numPlants = 0;

		// Plants and decorative items both count. With the defaults of 5 and 10, 4 items plays the
		// few-plants line, 7 plays the more-plants line, and 10 or more plays the most-plants
		// line.
		foreach (Entity entity in EntityManager.Instance.Entities) {
			if (entity is PlantEntity || entity is DecorativeItemEntity) {
				++numPlants;
			}
		}

		if (numPlants < ConfigurationManager.Instance.GetIntValue("Level1_Progression_Limit", 5)) {
            SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.ZOOMED_OUT_VIEW_FEW_PLANTS);
        } else if (numPlants < ConfigurationManager.Instance.GetIntValue("Level2_Progression_Limit", 10)) {
            SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.ZOOMED_OUT_VIEW_MORE_PLANTS);
        } else {
            SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.ZOOMED_OUT_VIEW_MOST_PLANTS);
        }
    }

    private void OnOpenUrl(string json) {
        if (json != null) {
            // host = \"store\" for special SC CBD store banner URL scheme
            string[] parts = json.Split(new char[] { '/' });
            if (parts.Length >= 3 && !string.IsNullOrEmpty(parts[2]) && parts[2] == "store") {
                FlowManager.Instance.TriggerAction("GO_TO_STORE_BANNER_POPUP");
            }
        }
    }

    private void SetInitLaunchTelemetryEvents() {
        Telemetry.Timer_AppLaunchToHome_Start_Timer();
        Telemetry.Timer_IAPFirstServed_Start_Timer();
        // The user is reported as PAID if the "UnlockAll" product is unlocked, otherwise FREE.
        Telemetry.Session_User_Type((InAppStore.Instance.IsProductUnlocked("UnlockAll")) ? "PAID" : "FREE");
        Telemetry.Settings_Settings_Language(LocalizationManager.Instance.CurrentSystemLanguage.ToString());
        Telemetry.Settings_Settings_Music((AudioManager.Instance.IsMusicMuted == true) ? "Off" : "On");
        Telemetry.Settings_Settings_SoundEffects((AudioManager.Instance.IsSFXMuted == true) ? "Off" : "On");
        Telemetry.Settings_Settings_VoiceOvers((AudioManager.Instance.IsVOEnabled == true) ? "On" : "Off");
    }

    private void PlayTrayDragHint() {
        // The drag hint shows once and only while the tray panel is visible; the flag is set
        // before the hint is shown.
        if (SaveManager.Instance.IsFirstDragHintSeen == false && SingletonComponent<TreasureChestManager>.Instance.TreasureChestTrayPanel.IsHidden == false) {
            SaveManager.Instance.IsFirstDragHintSeen = true;

            SingletonComponent<HintController>.Instance.ShowHint(HintController.eHintType.DRAG,
                                  SingletonComponent<TreasureChestManager>.Instance.DragHintTarget,
                                  new Vector3(0.0f, 0.0f, -10.0f),
                                  GameEnums.eHintDirection.UP,
                                  null,
                                  true,
                                  true,
                                  DRAG_HINT_TIMER);
        }
    }

    private bool IsNewSession() {

        // A session counts as new when the previous view key is the intro, splash, native movie
        // player or intro video view.
        return FlowManager.Instance.FromViewKey.CompareTo("INTRO") == 0 ||
               FlowManager.Instance.FromViewKey.CompareTo("SPLASH") == 0 ||
               FlowManager.Instance.FromViewKey.CompareTo(KEY_NATIVE_MOVIE_PLAYER) == 0 ||
               FlowManager.Instance.FromViewKey.CompareTo("CHARTBOOST_INTRO_VIDEO") == 0;
    }
    #endregion
}
