/*
 * A wish popup beside a decorative tray entry that shows the seed and character needed to earn the
 * item. Show(true) plays the open sound only if the popup was hidden, restarts a five-second timer
 * that calls Show(false) when done, plays the wish voice lines and scales the container up to one.
 * Show(false) plays the close sound only if the popup was showing, stops the timer and scales the
 * container to zero. Its button sends taps back to the owning entry's HandleItemTapped.
 */
using UnityEngine;

public class DecorativeItemWishPopup : SubjectObserver
{
    protected const float POPUP_HIDE_TIME = 5f;
    protected const float POPUP_SCALE_TIME = 0.5f;

    [SerializeField]
    protected GameObject m_PopupContainer;
    [SerializeField]
    protected UIButton m_PopupButton;
    [SerializeField]
    protected MultipleTreatsSeedColorRamp m_MixedSeedIcon;
    [SerializeField]
    protected AlriLix m_FruitSprite;
    [SerializeField]
    protected AlriLix m_CharacterSprite;
    [SerializeField]
    protected DecorativeItemScrollDataItem m_Item;

    protected bool m_IsShowing;
    protected SeedData m_SeedData;

    public bool IsShowing { get { return m_IsShowing; } }
    protected Timer m_WishPopupTimer = new Timer(POPUP_HIDE_TIME);
    #region Unity Functions
    private void Awake()
    {
        m_WishPopupTimer.IsHandlingPauseManager = false;
        m_WishPopupTimer.m_OnDone = () => Show(false);
    }

    protected void Update()
    {
        // The hide timer only advances through this per-frame call. Without it, the five-second
        // auto-hide never fires.
        m_WishPopupTimer.Update();
    }
    #endregion

    public void Show(bool show, bool isAnimated = true)
    {
        //Play the UI sound when auto open the treasure chest or wish popup
        if(show)
        {
            if (!m_IsShowing)
                AudioManager.Instance.PlaySFX("SSCCG_IG_RewardRequirementIn", false);

            m_IsShowing = true;
            // Calling Show(true) while already showing restarts the timer and replays the voice
            // lines, but not the open sound.
            m_WishPopupTimer.Start();
            // Uses the seed data stored by SetWishIcons, so SetWishIcons must run before the popup
            // is shown.
            VOData.GetWishVOs(m_SeedData).ForEach(vo => VOController.Instance.PlayVO(vo));
            if (!m_Item.IsUnlocked)
                SingletonComponent<InactivityVOController>.Instance.PlayVO(VOData.DECORATE_UNOWNED_GIFT_01);
        }
        else
        {
            if (m_IsShowing)
                AudioManager.Instance.PlaySFX("SSCCG_IG_RewardRequirementOut", false);

            m_IsShowing = false;

            // Stop any ongoing stop timers
            m_WishPopupTimer.Stop();
        }

        SetScale(show ? 1f : 0f, isAnimated);
    }

    public void SetWishIcons(SeedData seedData, GameEnums.eCharacter character)
    {
        m_SeedData = seedData;

        m_MixedSeedIcon.Setup(seedData);
        m_FruitSprite.SwitchSprite(GameConstants.FRUITS[character]);
        // The character sprite name is the fruit name followed by "Character".
        m_CharacterSprite.SwitchSprite(GameConstants.FRUITS[character] + "Character");
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        // Button was clicked
        if (m_PopupButton != null && m_PopupButton.IsFired(subject, args))
            m_Item.HandleItemTapped();
    }

    #region Private Methods
    protected void SetScale(float scale, bool isAnimated = true)
    {
        // Stops any running scale tween first, so a hide issued mid-show does not compete with it.
        iTween.Stop(m_PopupContainer);

        if(isAnimated)
        {
            iTween.ScaleTo(m_PopupContainer, iTween.Hash("scale", Vector3.one * scale, "time", POPUP_SCALE_TIME));
        }
        else
        {
            m_PopupContainer.transform.localScale = Vector3.one * scale;
        }
    }
    #endregion
}
