/*
 * Drives a tappable bubble whose sprite follows its type: Show plays the appear clip and enables
 * the button, and Hide plays the explode clip and disables it. The delayed variants share one
 * timer, and each replaces the timer's done handler, so only the latest delayed request keeps a
 * handler. Update runs the hide callback once neither clip is playing, then advances the timer.
 * The component observes its own button and forwards each press to the OnButtonFired action.
 */
using UnityEngine;
using System.Collections.Generic;

using WorldMap.Entities.Components;

public class ThoughtBubble : EntityComponent, IObserver
{
  public enum eBubbleType
  {
    WISH,
    SUN,
    WATER,
    INCENTIVE,
  }

  /// <summary>
  /// Every bubble type has an entry, so lookups from Awake and the BubbleType setter always find a
  /// sprite name.
  /// </summary>
  protected Dictionary<eBubbleType, string> BUBBLE_SPRITE_NAMES = new Dictionary<eBubbleType, string>()
  {
    { eBubbleType.WISH, "BubbleWishHD" },
    { eBubbleType.SUN, "BubbleSunHD" },
    { eBubbleType.WATER, "BubbleWaterHD" },
    { eBubbleType.INCENTIVE, "BubbleWishQuestionMarkHD"},
  };

  #region Editor members
  [SerializeField]
  protected UIButton m_Button;

  [SerializeField]
  protected AlriLix m_BubbleSprite;

  [SerializeField]
  protected Animation m_Animation;

  [SerializeField]
  protected string m_AppearAnimationName;
  [SerializeField]
  protected string m_ExplodeAnimationName;

  [SerializeField]
  protected AudioClip m_WishBubbleOutSFX;
  [SerializeField]
  protected AudioClip m_WishBubbleCompletedSFX;

  [SerializeField]
  protected eBubbleType m_BubbleType;

  [SerializeField]
  protected SeedColorRamp m_TreatColorRamp;
  #endregion

  #region Runtime members
  /// <summary>
  /// Only Hide sets this, so Update's completion check runs a callback only after an explode
  /// animation.
  /// </summary>
  protected bool                      m_HasAnimationStarted;
  protected System.Action             m_AnimationCallback;
  protected Timer                     m_DelayTimer;
  protected System.Action             m_OnButtonFired;
  protected bool                      m_IsShowing;
  #endregion

  public System.Action  OnButtonFired   { set { m_OnButtonFired = value; } }
  /// <summary>
  /// Switches the sprite at once, and needs m_BubbleSprite to be assigned.
  /// </summary>
  public eBubbleType    BubbleType      
  {   set
      { 
         m_BubbleType = value;
         m_BubbleSprite.SwitchSprite(BUBBLE_SPRITE_NAMES[m_BubbleType]);
      }
  }
  public bool           IsShowing   { get { return m_IsShowing; } }

  #region MonoBehaviour implementation
  protected virtual void Awake()
  {
    // listen to the button notifications
    m_Button.RegisterObserver(this);
    // disable the button
    m_Button.m_IsEnabled = false;
    // init timers
    m_DelayTimer = new Timer(0);
    m_DelayTimer.IsHandlingPauseManager = true;

    // default the sprite to the type given.
    if(m_BubbleSprite != null)
    {
       m_BubbleSprite.SwitchSprite(BUBBLE_SPRITE_NAMES[m_BubbleType]);
    }
  }

  protected virtual void Update()
  {
    // Callback.
    if (m_HasAnimationStarted && !m_Animation.IsPlaying(m_AppearAnimationName) && !m_Animation.IsPlaying(m_ExplodeAnimationName))
    {
      // Clearing the flag makes this a one-shot check, and the callback is dropped after running
      // so it fires only once.
      m_HasAnimationStarted = false;
      if (m_AnimationCallback != null)
      {
        m_AnimationCallback();
        m_AnimationCallback = null;
      }
    }

    if( m_DelayTimer != null )
    {
      m_DelayTimer.Update();
    }
  }

  protected void OnDestroy()
  {
    if(m_Button != null)
    {
      m_Button.UnregisterObserver(this);
    }
  }
  #endregion

  #region IObserver implementation
  public void OnNotify(ISubject subject, object args)
  {
    if(m_Button.IsFired(subject, args))
    {
       if(m_OnButtonFired != null)
       {
         m_OnButtonFired();
       }
    }
  }
  #endregion

  #region Show
  public void Show(float delay)
  {
    // The showing state is checked when the delay ends, so a bubble that is already shown by then
    // is not shown again.
    m_DelayTimer.m_OnDone = () =>
    {
      if(!m_IsShowing)
      {
        Show();
      }
    };

    m_DelayTimer.StartTime = delay;
    m_DelayTimer.Start();
  }
  public virtual void Show(bool immediate = false)
  {
    AudioManager.Instance.PlaySFX(m_WishBubbleOutSFX);

    // Dropping any pending hide callback means an explode interrupted by Show no longer
    // deactivates the object once the clips stop.
    m_AnimationCallback = null;
    m_Animation.gameObject.SetActive(true);
    m_Animation.Play(m_AppearAnimationName);
    m_Button.m_IsEnabled = true;
    m_IsShowing = true;

    if (immediate)
    {
      m_Animation[m_AppearAnimationName].normalizedTime = 1.0f;
      m_Animation.Sample();
    }
  }
  #endregion

  #region Hide
  public void Hide(float delay, System.Action animationCallback = null)
  {
    m_DelayTimer.m_OnDone = () =>
    {
      if(m_IsShowing)
      {
        Hide(animationCallback);
      }
    };

    m_DelayTimer.StartTime = delay;
    m_DelayTimer.Start();
  }

  public virtual void Hide(System.Action animationCallback = null)
  {
    AudioManager.Instance.PlaySFX(m_WishBubbleCompletedSFX);

    // Deactivation runs first, then the caller's callback. Adding a null callback leaves only the
    // deactivation.
    m_AnimationCallback = () =>
    {
      m_Animation.gameObject.SetActive(false);
    };
    m_AnimationCallback += animationCallback;

    m_HasAnimationStarted = true;
    SetHideAnimationClipParameters();
    m_Animation.Play(m_ExplodeAnimationName);
    m_Button.m_IsEnabled = false;
    m_IsShowing = false;
  }
  #endregion

  #region Wrapper methods
  public void SetSeedType(SeedData seedData) 
  {
     if (null != m_TreatColorRamp) 
     {
        m_TreatColorRamp.Setup(seedData);
     }
  }
  #endregion

  /// <summary>
  /// Hook for subclasses to adjust the explode clip before it plays; it does nothing here.
  /// </summary>
  protected virtual void SetHideAnimationClipParameters() {}
}
