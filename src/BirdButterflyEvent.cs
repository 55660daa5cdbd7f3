/*
 * Runs the butterfly sky event as a state. On begin it tints the sprites, launches the loaded
 * flying object and makes the sun react, then waits for the object to land on its fence target.
 * Landing enables a tap button and starts a 4-second timer. A tap (through OnNotify) or the timer
 * running out both lead to DoFlyAway. When the flying object leaves the garden, its completion
 * callback marks the state done, and the base OnEnd then tells the manager to schedule the next
 * event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WorldMap;
using WorldMap.Touch;

public class BirdButterflyEvent : SkyEventState
{
  
  #region Const
 
  protected const float WAIT_FOR_TAP_TIME = 4.0f;

  #endregion

  #region Vars

  [SerializeField] 
  protected List<Color> m_Colours;

  [SerializeField] 
  protected bool m_UseColours;

  [SerializeField] 
  protected Sun m_Sun;

  /// <summary>
  /// Started on landing and ticked only from UpdateState. When it runs out it calls DoFlyAway, so
  /// the object leaves even if nobody taps.
  /// </summary>
  protected Timer m_TapToFlyAwayTimer = new Timer(WAIT_FOR_TAP_TIME);
  
  protected Color m_LastColour;
  
  protected ResourceAssetLoader.Loader m_Loader;

  protected ScriptedFlyingObject m_FlyingObject;

  protected UIButton m_TappableButton;

  #endregion

  #region Get/Set

  /// <summary>
  /// Only usable after Start has loaded the flying object; before that m_FlyingObject is null.
  /// </summary>
  public Transform FenceTarget
  {
    set { m_FlyingObject.FenceTarget = value; }
  }

  #endregion
  
  protected override void Awake ()
  {
    base.Awake();

    m_Loader = gameObject.GetComponentInChildren<ResourceAssetLoader.Loader>();

    m_TapToFlyAwayTimer.m_OnDone = DoFlyAway;

    if (m_Colours.Count > 0)
    {
      // Seeds the previous colour so that the first OnBegin already has one to avoid.
      m_LastColour = m_Colours[UnityEngine.Random.Range(0, m_Colours.Count)];
    }
  }

  protected override void Start()
  {
    base.Start();
    // Instantiates the loader's first listed asset under the loader and keeps it hidden until
    // StartFlying activates it.
    GameObject flyingObject = m_Loader.LoadAndAssignAssetAsChildren(m_Loader.m_AssetPathList[0].key, m_Loader.transform, false, false, false);
    flyingObject.transform.localPosition = Vector3.zero;

    m_FlyingObject = flyingObject.GetComponent<ScriptedFlyingObject>();
    m_FlyingObject.m_OnLandedOnFence = OnFenceTargetReached;
    m_FlyingObject.m_OnComplete = OnComplete;

    m_TappableButton = m_FlyingObject.GetComponentInChildren<UIButton>();
    m_TappableButton.SetEnabled(false);
    // Registering here routes a tap on the button to OnNotify, which flies the object away.
    m_TappableButton.RegisterObserver(this); 

    flyingObject.SetActive(false);
  }
  
  protected override void OnDestroy()
  {
    base.OnDestroy();

    m_TapToFlyAwayTimer.m_OnDone = null;

    m_FlyingObject.m_OnLandedOnFence = null;
    m_FlyingObject.m_OnComplete = null;

    m_TappableButton.UnregisterObserver(this);
  }

  public override void OnNotify(ISubject subject, object args)
  {
    base.OnNotify(subject, args);

    DoFlyAway();
  }

  public override void OnBegin()
  {
    base.OnBegin();

    if (m_UseColours)
    {
      //Choose a colour that is different to last time.
      List<Color> colours = new List<Color>(m_Colours);
      // Remove drops only the first matching entry. With a single colour the copy ends up empty
      // and the sprites keep their current tint.
      colours.Remove(m_LastColour);

      if (colours.Count > 0)
      {
        m_LastColour = colours[UnityEngine.Random.Range(0, colours.Count)];

        //Grab Sprites.
        List<AlriLix> sprites = new List<AlriLix>(gameObject.GetComponentsInChildren<AlriLix>(true));
        sprites.ForEach(x => x.color = m_LastColour);
      }
    }

    m_TappableButton.SetEnabled(false);

    m_FlyingObject.StartFlying();

    m_Sun.SunAnimationContext.OhReaction();
  }

  public override void UpdateState()
  {
    base.UpdateState();

    m_TapToFlyAwayTimer.Update();
    m_Sun.LookAt(m_FlyingObject.transform);
  }
  
  protected void OnFenceTargetReached()
  {
    m_TappableButton.SetEnabled(true);
    m_TapToFlyAwayTimer.Start();
  }

  /// <summary>
  /// Reached from both the tap and the timer. Resetting the timer stops a tapped fly-away from
  /// firing a second time when the timer would have expired.
  /// </summary>
  protected void DoFlyAway()
  {
    m_FlyingObject.FlyAwayFromFence();
    m_TappableButton.SetEnabled(false);

    //reset timer
    m_TapToFlyAwayTimer.Reset();

    m_Sun.SunAnimationContext.OhReaction();
  }

  protected void OnComplete()
  {
    // Set from the flying object's completion callback, once it has passed the off-garden
    // threshold.
    m_IsDone = true;
    m_Sun.ResetLookAt();
  }
}
