/*
 * Bridges 2D trigger overlaps and touches to InteractiveEntityComponent objects of one touchable
 * type. At most one overlapping component is held: entering a new matching one stops the old and
 * starts the new, and leaving the held one stops it. Each start or stop first notifies observers
 * with a string event, which DraggableSkyObject uses for its sound.
 */
using UnityEngine;
using WorldMap.Touch;

/// <summary>
/// Unity raises 2D trigger callbacks only when a Rigidbody2D is on one of the two colliders.
/// </summary>
[RequireComponent(typeof(Collider2D))]
[RequireComponent (typeof(Rigidbody2D))]
public class SkyInteractiveElement : Subject
{
  public enum eSkyTouchable
    {

    SUN,
    CLOUD
    }

  public const string EVENT_INPUT_STARTED = "INPUT_STARTED";

  public const string EVENT_INPUT_STOPPED = "INPUT_STOPPED";

  protected InteractiveEntityComponent m_Component;

  [SerializeField] protected eSkyTouchable m_Type;

  [SerializeField] protected TouchableCollider m_TouchableCollider;

  protected bool m_IsOverlappingCollider;

  /// <summary>
  /// Subscribing in OnEnable and removing in OnDisable keeps a single handler pair while the object
  /// is active.
  /// </summary>
  protected virtual void OnEnable()
  {
    if (m_TouchableCollider != null)
    {
      m_TouchableCollider.m_OnTouchBegan += OnTouchBegan;
      m_TouchableCollider.m_OnTouchEnded += OnTouchEnded;
    }
  }

  protected virtual void OnDisable()
  {
    if (m_TouchableCollider != null)
    {
      m_TouchableCollider.m_OnTouchBegan -= OnTouchBegan;
      m_TouchableCollider.m_OnTouchEnded -= OnTouchEnded;
    }
  }
  
  public void OnTriggerEnter2D(Collider2D other)
  {
    InteractiveEntityComponent component = other.GetComponent<InteractiveEntityComponent>();

    // Ignores colliders without a component and components of the other touchable type.
    if (component == null || (component != null && component.TouchableType != m_Type))
    {
      return;
    }

    if (m_Component == null)
    {
      if (component != null)
      {
        StartInput(component);
        m_Component = component;
      }
    }
    else
    {
      if (component != null)
      {
        StopInput(m_Component);
        StartInput(component);

        m_Component = component;
      }
    }
  }

  public void OnTriggerExit2D(Collider2D other)
  {
    // Exits of other colliders are ignored, so only leaving the held component stops input.
    if (m_Component != null && m_Component == other.GetComponent<InteractiveEntityComponent>())
    {
      StopInput(m_Component);
      m_Component = null;
    }
  }

  public void StopInput()
  {
    StopInput(m_Component);
  }

  /// <summary>
  /// Touches restart or stop the currently held component; when none is held, nothing happens.
  /// </summary>
  protected virtual void OnTouchBegan(TouchEvent evt)
  {
    StartInput(m_Component);
  }

  protected virtual void OnTouchEnded(TouchEvent evt)
  {
    StopInput(m_Component);
  }


  protected virtual void StartInput(InteractiveEntityComponent component)
  {
    if (component != null)
    {
      NotifyObservers(EVENT_INPUT_STARTED);
      component.StartInput();
    }
  }
  
  protected virtual void StopInput(InteractiveEntityComponent component)
  {
    if (component != null)
    {
      NotifyObservers(EVENT_INPUT_STOPPED);
      component.StopInput();
    }
  }
}
