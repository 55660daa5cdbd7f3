/*
 * Lets the player drag a sky object, which then springs back. A touch moves it forward and enters
 * DRAGGING; releasing it tweens the collider object back to its start in RETURNING, and the
 * tween's completion returns it to IDLE. Touching during the return stops the tween and resumes
 * dragging. Two looping sounds run alongside: the main one follows the touch, and the plant one
 * follows the SkyInteractiveElement's input start and stop notifications. Each sound takes the
 * first free numbered tag counting up from its counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WorldMap.Touch;

namespace WorldMap.Touch
{
  public class DraggableSkyObject : SubjectObserver 
  {
    #region Private Const
    private const string TWEEN_DRAG_NAME = "SkyTweenDrag";

    /// <summary>
    /// Added to the object's position on touch and removed when the return finishes, shifting the
    /// object one unit along negative z while it is handled.
    /// </summary>
    private static readonly Vector3 DRAG_OFFSET = new Vector3(0f, 0f, -1f);

    #endregion

    #region Const 

    protected const string MAIN_SKY_OBJECT_SFX = "MainSkyObjectSFX";
    protected const string ON_PLANT_SKY_OBJECT_SFX = "OnPlantSkyObjectSFX";

    [SerializeField] protected TouchableCollider m_TouchableCollider;
    [SerializeField] protected float m_ReturnSpeed = 350f;
    [SerializeField] protected iTween.EaseType m_EaseType = iTween.EaseType.easeOutQuad;

    #endregion

    #region Vars

    protected Vector3 m_InitialPosition;
    private eSkyObjectState m_CurrentState;

    [SerializeField] protected SkyInteractiveElement m_SkyInteractiveElement;

    [SerializeField] protected AudioClip m_StartMainSkyObjectSFX;
    [SerializeField] protected AudioClip m_LoopMainSkyObjectSFX;
    [SerializeField] protected AudioClip m_EndMainSkyObjectSFX;

    [SerializeField] protected AudioClip m_StartOnPlantSkyObjectSFX;
    [SerializeField] protected AudioClip m_LoopOnPlantSkyObjectSFX;
    [SerializeField] protected AudioClip m_EndOnPlantSkyObjectSFX;

    protected bool m_IsOutputting;

    /// <summary>
    /// Per-object slot numbers appended to the sound tags; for example, counter 2 gives
    /// "MainSkyObjectSFX2".
    /// </summary>
    protected int m_MainSkySFXCounter;
    protected int m_PlantSkySFXCounter;

    /// <summary>
    /// Slot numbers this object has started and not yet stopped.
    /// </summary>
    protected List<int> m_PlayingMainSkySFX = new List<int>();
    protected List<int> m_PlayingPlantSkySFX = new List<int>();

    #endregion

    #region Enum

    public enum eSkyObjectState
    {
      IDLE,
      DRAGGING,
      RETURNING,
      RESET,
      RAIN = IDLE // the cloud's name for its resting state
    }

    #endregion

    #region Get/Set
    public DraggableSkyObject.eSkyObjectState CurrentState
    {
      get { return m_CurrentState; }
    }

    protected virtual string MainSkySFXTag
    {
      get { return MAIN_SKY_OBJECT_SFX + m_MainSkySFXCounter.ToString(); }
    }

    protected virtual string PlantSkySFXTag
    {
      get { return ON_PLANT_SKY_OBJECT_SFX + m_PlantSkySFXCounter.ToString(); }
    }
    #endregion

    #region Start/Destroy
    protected override void Start()
    {
      base.Start();

      m_TouchableCollider.m_OnTouchBegan += OnTouchBegan;
      m_TouchableCollider.m_OnTouchMoved += OnTouchMoved;
      m_TouchableCollider.m_OnTouchEnded += OnTouchEnded;

      // Recorded once at Start as the collider's local position; every return tweens back to it.
      m_InitialPosition = m_TouchableCollider.transform.localPosition;
      m_SkyInteractiveElement.RegisterObserver(this);
    }

    protected override void OnDestroy()
    {
      m_TouchableCollider.m_OnTouchBegan -= OnTouchBegan;
      m_TouchableCollider.m_OnTouchMoved -= OnTouchMoved;
      m_TouchableCollider.m_OnTouchEnded -= OnTouchEnded;

      // Stops only this object's return tween, not those of other sky objects.
      iTween.Stop(m_TouchableCollider.gameObject);
    }
    #endregion

    #region Notify
    public override void OnNotify(ISubject subject, object args)
    {
      base.OnNotify(subject, args);

      if (subject is SkyInteractiveElement && args is string)
      {
        if ((string)args == SkyInteractiveElement.EVENT_INPUT_STARTED)
        {
          OnEventInputStarted();
        }
        else if ((string)args == SkyInteractiveElement.EVENT_INPUT_STOPPED)
        {
          OnEventInputStopped();
        }
      }
    }

    protected virtual void OnEventInputStarted()
    {
      m_IsOutputting = true;
      PlayPlantSkySFX();
    }

    protected virtual void OnEventInputStopped()
    {
      m_IsOutputting = false;

      StopPlantSkySFX();
    }
    #endregion

    #region Touches
    protected virtual void OnTouchBegan(TouchEvent evt)
    {
      if (CurrentState == eSkyObjectState.IDLE)
      {
        transform.position += DRAG_OFFSET;
        ChangeState(eSkyObjectState.DRAGGING);
        // Activates the interactive element so that its trigger overlaps can start input.
        m_SkyInteractiveElement.gameObject.SetActive(true);
      }
      else if (CurrentState == eSkyObjectState.RETURNING)
      {
        // During a return the offset is still applied, so it is not added again; only the tween is
        // stopped and dragging is re-enabled.
        iTween.Stop(m_TouchableCollider.gameObject);
        ChangeState(eSkyObjectState.DRAGGING);
        m_SkyInteractiveElement.gameObject.SetActive(true);
        m_TouchableCollider.IsDraggable = true;
      }

      // Starting a drag closes the treasure chest tray if it is showing.
      if (!SingletonComponent<TreasureChestManager>.Instance.TreasureChestTrayPanel.IsHidden)
      {
        SingletonComponent<TreasureChestManager>.Instance.ToggleTray();
      }

      PlayMainSkySFX();
    }

    protected virtual void OnTouchMoved(TouchEvent evt)
    {
    }

    protected virtual void OnTouchEnded(TouchEvent evt)
    {
      if (CurrentState == eSkyObjectState.DRAGGING)
      {
        // Stopping input sends EVENT_INPUT_STOPPED, which ends the plant sound through OnNotify.
        m_SkyInteractiveElement.StopInput();
        ChangeState(eSkyObjectState.RETURNING);
        ReturnToInitialPosition();
      }
      
      // The main sound stops on every touch end, whatever the state.
      StopMainSkySFX();
    }
    #endregion

    #region SFX
    protected virtual void PlayMainSkySFX()
    {
      //Find next available SFX slot id
      while(AudioManager.Instance.IsLoopingSFXPlaying(MainSkySFXTag))
      {
        // For example, if MainSkyObjectSFX0 and MainSkyObjectSFX1 are looping, the counter moves
        // to 2 and that tag is used.
        m_MainSkySFXCounter++;
      }

      AudioManager.Instance.PlayLoopingSFX(MainSkySFXTag, m_StartMainSkyObjectSFX, m_LoopMainSkyObjectSFX, m_EndMainSkyObjectSFX, 1f, false);
      m_PlayingMainSkySFX.Add(m_MainSkySFXCounter);
    }

    protected virtual void StopMainSkySFX()
    {
      // Acts only on the slot the counter currently names. The counter returns to 0 only when this
      // object has no recorded slot left.
      if (m_PlayingMainSkySFX.Contains(m_MainSkySFXCounter) && AudioManager.Instance.IsLoopingSFXPlaying(MainSkySFXTag))
      {
        AudioManager.Instance.StopLoopingSFX(MainSkySFXTag, false);
        m_PlayingMainSkySFX.Remove(m_MainSkySFXCounter);
        
        //Reset to default channel if empty
        if (m_PlayingMainSkySFX.Count == 0)
        {
          m_MainSkySFXCounter = 0;
        }
      }
    }

    protected virtual void PlayPlantSkySFX()
    {
      //Find next available SFX slot id
      while (AudioManager.Instance.IsLoopingSFXPlaying(PlantSkySFXTag))
      {
        m_PlantSkySFXCounter++;
      }

      AudioManager.Instance.PlayLoopingSFX(PlantSkySFXTag, m_StartOnPlantSkyObjectSFX, m_LoopOnPlantSkyObjectSFX, m_EndOnPlantSkyObjectSFX, 1f, false);
      m_PlayingPlantSkySFX.Add(m_PlantSkySFXCounter);
    }

    protected virtual void StopPlantSkySFX()
    {
      if (m_PlayingPlantSkySFX.Contains(m_PlantSkySFXCounter) && AudioManager.Instance.IsLoopingSFXPlaying(PlantSkySFXTag))
      {
        AudioManager.Instance.StopLoopingSFX(PlantSkySFXTag, false);
        m_PlayingPlantSkySFX.Remove(m_PlantSkySFXCounter);
        
        //Reset to default channel if empty
        if(m_PlayingPlantSkySFX.Count == 0)
        {
          m_PlantSkySFXCounter = 0;
        }
      }
    }
    #endregion

    #region State
    protected void ChangeState(eSkyObjectState newState)
    {
      // The hook runs before the field changes, so overrides see the old state in both the
      // argument and CurrentState.
      OnStateChanged(m_CurrentState, newState);
      m_CurrentState = newState;
    }

    protected virtual void OnStateChanged(eSkyObjectState previousState, eSkyObjectState newState)
    {
    }
    #endregion

    #region Animation Position
    protected virtual void ReturnToInitialPosition()
    {
      // Dragging stays blocked until the tween completes or a new touch interrupts it.
      m_TouchableCollider.IsDraggable = false;

      // iTween calls OnReturnToInitialPosition by name on this object when the move finishes, so
      // that method's name must match. The move is local to the collider object and paced by speed
      // rather than by duration.
      Hashtable args = iTween.Hash("position", m_InitialPosition + DRAG_OFFSET,
                                   "speed", m_ReturnSpeed,
                                   "oncompletetarget", gameObject,
                                   "oncomplete", "OnReturnToInitialPosition",
                                   "easetype", m_EaseType,
                                   "name", TWEEN_DRAG_NAME,
                                   "islocal", true);

      iTween.MoveTo(m_TouchableCollider.gameObject, args);
    }

    protected virtual void OnReturnToInitialPosition()
    {
      // Undoes the offset added when dragging began, then allows dragging again.
      transform.position -= DRAG_OFFSET;
      ChangeState(eSkyObjectState.IDLE);
      m_TouchableCollider.IsDraggable = true;
    }
    #endregion
  }
}
