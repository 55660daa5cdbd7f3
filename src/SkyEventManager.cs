/*
 * Schedules sky events. A pause-aware timer waits a random 120 to 360 seconds, then
 * ChooseNextEvent sets the next state on the sky Context. Events come from a shuffled queue of all
 * the context's states, with the weather transition kept last, and each queue is used up before a
 * new one is built. The timer is not restarted here; it restarts when a SkyEventState ends and
 * calls OnEventComplete. The public trigger methods switch state directly without touching the
 * timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Select random event to run.
/// This is set as an state in context.
/// The event manager will trigger an event at random within the time intervals.
/// </summary>
public class SkyEventManager : MonoBehaviour 
{
    #region Const

    protected const float MIN_EVENT_INTERVAL = 120.0f;

    protected const float MAX_EVENT_INTERVAL = 360.0f;

    #endregion

    #region Vars

    protected List<string> m_EventOrder = new List<string>();

    protected Timer m_EventTimer = new Timer(0.0f);

    [SerializeField]
    protected GameObject m_FenceContainer;

    /// <summary>
    /// Built lazily on first use from the active FenceTarget children of m_FenceContainer, then
    /// kept as is.
    /// </summary>
    protected List<FenceTarget> m_FenceTargets;

    protected Context m_SkyContext;

    #endregion

    #region Lifecycle
    protected void Awake()
    {
        m_SkyContext = GetComponent<Context>();

        m_EventTimer.IsHandlingPauseManager = true;
        m_EventTimer.m_OnDone = ChooseNextEvent;
        m_EventTimer.Start(UnityEngine.Random.Range(MIN_EVENT_INTERVAL, MAX_EVENT_INTERVAL));
    }

    protected void OnDestroy()
    {
        m_EventTimer.m_OnDone = null;
    }

    protected void Update()
    {
        m_EventTimer.Update();
    }
    #endregion

    #region Public Methods

    public void OnEventComplete()
    {
        // Called from SkyEventState.OnEnd, so the next wait starts only after the current event
        // has ended.
        m_EventTimer.Start(UnityEngine.Random.Range(MIN_EVENT_INTERVAL, MAX_EVENT_INTERVAL));
    }

    public void TriggerButterfly()
    {
        //Find Targets
        GetFenceTargets();

        // As in ChooseNextEvent, with no active fence target the butterfly flies straight off.
        BirdButterflyEvent butterflyEvent = (BirdButterflyEvent)m_SkyContext.GetState(eSkyEventStateId.BUTTERFLY_EVENT);
        if (m_FenceTargets.Count > 0)
        {
            butterflyEvent.FenceTarget = m_FenceTargets[UnityEngine.Random.Range(0, m_FenceTargets.Count)].transform;
        }
        
        m_SkyContext.SetCurrentState(eSkyEventStateId.BUTTERFLY_EVENT);
    }

    public void ChangeWeather()
    {
        m_SkyContext.SetCurrentState(eSkyEventStateId.WEATHER_TRANSITION_EVENT);
    }

    public void TriggerWind()
    {
        m_SkyContext.SetCurrentState(eSkyEventStateId.WIND_EVENT);
    }
    #endregion

    #region Helper

    protected void ChooseNextEvent()
    {
        if(m_EventOrder.Count == 0)
        {
            List<string> allEvents = new List<string>();
            m_SkyContext.m_States.ForEach(x => { allEvents.Add(x.StateId); });

            //Remove Transition event from random list, so it is fired last
            if(allEvents.Remove(eSkyEventStateId.WEATHER_TRANSITION_EVENT))
            {
                // Added first, and every shuffled id is inserted ahead of it, so it stays at the
                // end of the queue.
                m_EventOrder.Add(eSkyEventStateId.WEATHER_TRANSITION_EVENT);
            }
            
            //Create a random order.
            while (allEvents.Count > 0)
            {
                // Picks ids at random and pushes each one to the front; for example, picking WIND,
                // then BIRD, then BUTTERFLY gives BUTTERFLY, BIRD, WIND, WEATHER_TRANSITION.
                string stateId = allEvents[UnityEngine.Random.Range(0, allEvents.Count)];
                m_EventOrder.Insert(0, stateId);
                allEvents.Remove(stateId);
            }
        }

        //Grab event state.
        string eventId = m_EventOrder[0];
        m_EventOrder.RemoveAt(0);
      
        State eventState = m_SkyContext.GetState(eventId);

        // A butterfly state is given a fence target before it begins. If no targets are active,
        // none is set here.
        if (null != eventState && eventState is BirdButterflyEvent)
        {   
            GetFenceTargets();
            if (m_FenceTargets.Count > 0)
            {
                ((BirdButterflyEvent)eventState).FenceTarget = m_FenceTargets[UnityEngine.Random.Range(0, m_FenceTargets.Count)].transform;
            }
        }

        m_SkyContext.SetCurrentState(eventId);
    }

    protected void GetFenceTargets()
    {
        if(null == m_FenceTargets)
        {
            m_FenceTargets = new List<FenceTarget>(m_FenceContainer.GetComponentsInChildren<FenceTarget>());
            // Activity is read only once, here; targets whose IsActive changes later are not
            // reflected.
            m_FenceTargets.RemoveAll(x => !x.IsActive);
        }
    }
    #endregion
}
