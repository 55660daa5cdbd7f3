/*
 * Base for sky event states: it registers its serialized id as the state id and reports completion
 * to the parent SkyEventManager when the state ends.
 */
using UnityEngine;

public class SkyEventState : State 
{
  [TypeSafeEnum(typeof(eSkyEventStateId))]
  public string m_SkyEventStateId;

  protected SkyEventManager m_SkyEventManager; 
  
  protected virtual void Awake()
  {
    StateId = m_SkyEventStateId;
    m_SkyEventManager = gameObject.GetComponentInParent<SkyEventManager>();
  }

  public override void OnEnd ()
  {
    base.OnEnd();

    m_SkyEventManager.OnEventComplete();
  }
}
