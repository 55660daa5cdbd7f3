/*
 * Shows a character's wish icon with a back and a front glow layer. Each layer plays its appear
 * clip, and a timer set to that clip's length switches the layer to its loop clip when it ends.
 * Update advances both timers every frame. Pressing the icon in the garden view stops the glow and
 * sends the linked plant to customization. Wish must be set before the character sprite or the
 * color ramp is refreshed.
 */
using UnityEngine;
using DataDefinitions;

public class WishIcon : MonoBehaviour
{
  #region Editor members
  [SerializeField]
  protected UIPanel m_IconPanel;
  public UIPanel IconPanel { get { return m_IconPanel; } }

  [SerializeField]
  protected UIButton m_IconButton;
  public UIButton IconButton { get { return m_IconButton; } }

  [SerializeField]
  protected AlriLix m_CharacterIconSprite;
  public AlriLix CharacterIconSprite { get { return m_CharacterIconSprite; } }

  [SerializeField]
  protected MultipleTreatsSeedColorRamp m_MultipleTreatSeedColorRamp;
  public MultipleTreatsSeedColorRamp MultipleTreatSeedColorRamp { get { return m_MultipleTreatSeedColorRamp; } }

  [SerializeField]
  protected Animation m_GlowAnimationBack;
  [SerializeField]
  protected AnimationClip m_GlowAnimationBackAppearsClip;
  [SerializeField]
  protected AnimationClip m_GlowAnimationBackLoopClip;

  [SerializeField]
  protected Animation m_GlowAnimationFront;
  [SerializeField]
  protected AnimationClip m_GlowAnimationFrontAppearsClip;
  [SerializeField]
  protected AnimationClip m_GlowAnimationFrontLoopClip;
  #endregion

  #region Runtime members
  protected TappablePlantEntity m_TappablePlantEntity;

  protected Timer m_BackAnimationTimer;
  protected Timer m_FrontAnimationTimer;
  #endregion

  public Wish Wish { get; set; }
  public TappablePlantEntity TappablePlantEntity { get; set; }

  #region MonoBehaviour implementation
  protected void Awake()
  {
    // init timers.
    m_BackAnimationTimer = new Timer(m_GlowAnimationBackAppearsClip.length);
    // Timer lengths are read from the appear clips here, so both appear clips must be assigned
    // even when a glow Animation is not.
    m_BackAnimationTimer.m_OnDone += () =>
    {
      m_GlowAnimationBack.Play(m_GlowAnimationBackLoopClip.name);
    };

    m_FrontAnimationTimer = new Timer(m_GlowAnimationFrontAppearsClip.length);
    m_FrontAnimationTimer.m_OnDone += () =>
    {
      m_GlowAnimationFront.Play(m_GlowAnimationFrontLoopClip.name);
    };
  }

  protected void Update()
  {
    m_BackAnimationTimer.Update();
    m_FrontAnimationTimer.Update();
  }
  #endregion

  public void OnIconButtonFired()
  {
    // Reacts only when a plant is linked and the garden view is current. The glow stops before
    // customization starts.
    if ( TappablePlantEntity != null && FlowManager.Instance.CurrentView is GardenView )
    {
      ShowGlowAnimation(false);
      TappablePlantEntity.GoToCustomization();
    }
  }

  public void RefreshCharacterIconSprite()
  {
    // Characters missing from the small icon table keep their current sprite.
    if (GameConstants.SMALL_CHARACTER_ICONS.ContainsKey(Wish.m_Character))
    {
      m_CharacterIconSprite.SwitchSprite(GameConstants.SMALL_CHARACTER_ICONS[Wish.m_Character]);
    }
  }

  #region Glow animation
  public void ShowGlowAnimation(bool show)
  {
    if (m_GlowAnimationBack != null)
    {
      m_GlowAnimationBack.gameObject.SetActive(show);
      if (show)
      {
        m_GlowAnimationBack.Play(m_GlowAnimationBackAppearsClip.name);
        m_BackAnimationTimer.Start();
      }
      else
      {
        m_GlowAnimationBack.Stop();
        // Stopping the timer as well keeps the loop clip from starting after the glow has been
        // hidden.
        m_BackAnimationTimer.Stop();
      }
    }

    if (m_GlowAnimationFront != null)
    {
      m_GlowAnimationFront.gameObject.SetActive(show);
      if (show)
      {
        m_GlowAnimationFront.Play(m_GlowAnimationFrontAppearsClip.name);
        m_FrontAnimationTimer.Start();
      }
      else
      {
        m_GlowAnimationFront.Stop();
        m_FrontAnimationTimer.Stop();
      }
    }
  }
  #endregion

  public void SetUpTreatColorRamp()
  {
    m_MultipleTreatSeedColorRamp.Setup(Wish.m_SeedData);
  }
}
