using UnityEngine;
using System.Collections.Generic;
using System;
using WorldMap.Grid;

/// <summary>
/// Monobehaviour that handles VO that play after the user does not respond or performs the indicated function (such as dragging 
/// a plant into the ground, or visiting the store after being prompted to do so). A map of times are loaded at startup, which determines
/// how long to wait before playing VO. 
/// </summary>
public class InactivityVOController : SingletonComponent<InactivityVOController>
{
	//The default value for the timers if one is not set in the code.
	protected const float DEFAULT_INACTIVITY_TIME = 20.0f;
	/// <summary>
	/// The do-not-play length can be overridden by configuration at startup, and this constant is
	/// the fallback when the key is absent.
	/// </summary>
	protected const float DEFAULT_DO_NOT_PLAY_TIME = 30.0f;
	protected const string KEY_DO_NOT_PLAY_TIME = "VO_DoNotPlayTime";

    //A map for all the timers for the VO, keyed on the VO data.
    protected Dictionary<VOController.sVOInfo, Timer> m_InactivityTimers = new Dictionary<VOController.sVOInfo, Timer>();
	//A map for do not play timers, keyed on the VO data (the first VO for a VO list).
    protected Dictionary<VOController.sVOInfo, Timer> m_DoNotPlayTimers = new Dictionary<VOController.sVOInfo, Timer>();

	protected float m_DoNotPlayTime = DEFAULT_DO_NOT_PLAY_TIME;

	//All timers should be updated in this class, not an individual object timer (Though it could be the monobehaviour for that object)
    protected void Update()
    {
        // Every timer is advanced here once per frame, so timers in these maps only count down
        // while this component updates.
        m_InactivityTimers.ForEach(timer => { timer.Value.Update(); });
		m_DoNotPlayTimers.ForEach(timer => { timer.Value.Update(); });
    }

    public override void Initialize()
    {
        base.Initialize();

		// This must be read before any do-not-play timer is added, because AddDoNotPlayTimer
		// copies the current value into each new timer.
		m_DoNotPlayTime = ConfigurationManager.Instance.GetFloatValue(KEY_DO_NOT_PLAY_TIME, DEFAULT_DO_NOT_PLAY_TIME);

        //Add the timers to the map

        //Garden Screen
        AddInactivityTimer(VOData.GARDEN_DIG_WITH_HOLES, DEFAULT_INACTIVITY_TIME, () =>
        {
            // The inactivity timer is keyed on GARDEN_DIG_WITH_HOLES, but the line that plays
            // depends on whether a plantable spot exists when the timer fires.
            if (GardenManager.Instance.DoAnyPlantableLocationEntitiesExist)
                this.PlayVO(VOData.GARDEN_DIG_WITH_HOLES);
            else
                this.PlayVO(VOData.GARDEN_DIG_WITHOUT_HOLES);
        });
        // These use the default inactivity time and play their own VO when the timer fires.
        AddInactivityTimer(VOData.PLANTING_DRAG_01);
        AddInactivityTimer(VOData.GARDEN_WEED_UPROOT_INACTIVITY_01);
        AddInactivityTimer(VOData.GARDEN_WISH_ID_INACTIVITY_01);
        AddInactivityTimer(VOData.EATING_ACTION_PROMPT_01);

        //Add all DoNotPlayTimers to the map too
        AddDoNotPlayTimer(VOData.GARDEN_WELCOME_NO_INTRO);
        AddDoNotPlayTimer(VOData.GARDEN_WELCOME_GENERAL_02);
        AddDoNotPlayTimer(VOData.GARDEN_DIG_WITHOUT_HOLES);
        AddDoNotPlayTimer(VOData.GARDEN_DIG_WITH_HOLES);
        AddDoNotPlayTimer(VOData.GARDEN_RETURN_TO_GARDEN_ALL);
        AddDoNotPlayTimer(VOData.GARDEN_WATERING_ALL);
        AddDoNotPlayTimer(VOData.GARDEN_WATERING_FEEDBACK_02);
        AddDoNotPlayTimer(VOData.GARDEN_SUN_ALL);
        AddDoNotPlayTimer(VOData.GARDEN_SUN_FEEDBACK_01);
        AddDoNotPlayTimer(VOData.GARDEN_WEED_UPROOT_01);
        AddDoNotPlayTimer(VOData.GARDEN_WEED_UPROOT_INACTIVITY_01);
        AddDoNotPlayTimer(VOData.GARDEN_MOLE_UPROOT_01);
        AddDoNotPlayTimer(VOData.GARDEN_WEED_MOLE_UPROOT_FEEDBACK_ALL);
        AddDoNotPlayTimer(VOData.GARDEN_WISH_ID_INACTIVITY_01);
        AddDoNotPlayTimer(VOData.GARDEN_WISH_FULFILL_ALL);

        AddDoNotPlayTimer(VOData.DECORATE_SLIDE_ALL);
        AddDoNotPlayTimer(VOData.DECORATE_PRAISE_ALL);
        AddDoNotPlayTimer(VOData.DECORATE_UNOWNED_GIFT_01);

        AddDoNotPlayTimer(VOData.ZOOMED_OUT_VIEW_FEW_PLANTS);
        AddDoNotPlayTimer(VOData.ZOOMED_OUT_VIEW_MORE_PLANTS);
        AddDoNotPlayTimer(VOData.ZOOMED_OUT_VIEW_MOST_PLANTS);

        AddDoNotPlayTimer(VOData.BABY_PLANT_ALL);
        AddDoNotPlayTimer(VOData.GROW_01_LIST);
        AddDoNotPlayTimer(VOData.GROW_02_LIST);
        AddDoNotPlayTimer(VOData.GROW_03_LIST);

        AddDoNotPlayTimer(VOData.CANDY_TRAY_INTRO_ALL);
        AddDoNotPlayTimer(VOData.FRUIT_TRAY_INTRO_ALL);

        AddDoNotPlayTimer(VOData.PLANTING_DRAG_01);
        AddDoNotPlayTimer(VOData.HOLE_FINISH_PLANTING_DRAG_EARTH_ALL);
        AddDoNotPlayTimer(VOData.HOLE_FINISH_PLANTING_PRAISE_01);

        AddDoNotPlayTimer(VOData.SPRINKLES_INTRO_ALL);
        AddDoNotPlayTimer(VOData.SPRINKLES_PRAISE_ALL);

        AddDoNotPlayTimer(VOData.WISH_HARVEST_TAP_02);
        AddDoNotPlayTimer(VOData.WISH_HARVEST_PRAISE_ALL);
        AddDoNotPlayTimer(VOData.WISH_HARVEST_CONGRATS_01);

        AddDoNotPlayTimer(VOData.EATING_TAP_ALL);
        AddDoNotPlayTimer(VOData.EATING_ACTION_PROMPT_01);
        AddDoNotPlayTimer(VOData.EATING_FEEDBACK_ALL);

        AddDoNotPlayTimer(VOData.PAYOFF_PRESENT_REVEAL_ALL);

        AddDoNotPlayTimer(VOData.STORE_ALL);
        AddDoNotPlayTimer(VOData.STORE_UNLOCK_ALL_FEEDBACK);
        AddDoNotPlayTimer(VOData.STORE_AGEGATE);

        AddDoNotPlayTimer(VOData.INFO_SECTION_SETTINGS_RESET_POPUP);
    }

    /// <summary>
    /// Only timers that are already running get restarted, so a stopped timer stays stopped.
    /// </summary>
    public void RestartInactivityTimers()
	{
		foreach (Timer timer in m_InactivityTimers.Values)
		{
			if (timer.IsStarted)
				timer.Start();
		}
	}

    public void StopInactivityTimers()
    {
        m_InactivityTimers.ForEach(timer => { timer.Value.Stop();});
    }

	/// <summary>
	/// Takes in a VO and first checks to see if it is in a do-not-play group. If so, it attempts to play another VO in that group,
	/// or else it just plays the VO and does not play all the others in that group. Also, attempts to start and InactivityTimer that may exist
	/// for this particular VO. If neither a do-not-play timer or an inactivity timer exists, an error is logged, as it is just a normal
	/// VO play at this point, so should just use VOController instead of this class.
	/// </summary>
	/// <param name="vo">VO to attempt to play.</param>
	public void PlayVO(VOController.sVOInfo vo)
	{
		// A VO with a do-not-play timer is ignored while that timer runs, even if it also has an
		// inactivity timer.
		if (m_DoNotPlayTimers.ContainsKey(vo))
		{
			if (!m_DoNotPlayTimers[vo].IsStarted)
			{
				// When an inactivity timer exists, the VO is not played now; starting the timer
				// delays it until the player stays idle for the full inactivity time.
				if (m_InactivityTimers.ContainsKey(vo))
				{
					m_InactivityTimers[vo].Start();
				}
				else
				{
					VOController.Instance.PlayVO(vo);
				}
				// The cooldown starts when the VO is requested, not when it actually plays.
				m_DoNotPlayTimers[vo].Start();
			}
		}
		else
		{
			// Without a do-not-play timer there is no cooldown, so repeated calls keep restarting
			// the inactivity countdown.
			if (m_InactivityTimers.ContainsKey(vo))
				m_InactivityTimers[vo].Start();
			else
				Debug.LogError("InactivityVOController does not have a timer for " + vo.m_VOPath + "!");
		}
	}

	/// <summary>
	/// Mainly used when uprooting weed and mole VO, this method takes in a VO list that represent what would normally be played
	/// if the timer was uninterrupted. All other VO lists are pretty straightforward instances of the VO controller playing a VO and
	/// do not need any logic flow.
	/// </summary>
	/// <param name="voList">The VO list of AudioListController data to play.</param>
	public void PlayVO(List<VOController.sVOInfo> voList)
	{
		// The list is looked up by its first entry, so voList must not be empty, and its first VO
		// is the one used for timer registration.
		if (m_DoNotPlayTimers.ContainsKey(voList[0]))
		{
			if (!m_DoNotPlayTimers[voList[0]].IsStarted)
			{
				// The whole list is played shuffled, but only the first VO's cooldown is started.
				VOController.Instance.PlayShuffledVO(voList);
				m_DoNotPlayTimers[voList[0]].Start();
			}
		}
		else
		{
			PlayVO(voList[0]);
		}
	}

	/// <summary>
	/// Adds an inactivity timer to the dictionary of timers keyed on the VO it is tied to.
	/// </summary>
	/// <param name="sVOInfo">The VO data that will play after inactivityTime has elapsed.</param>
	/// <param name="inactivityTime">The amount of time that will elapse before the customPlayAction is invoked on the timer.</param>
	/// <param name="customPlayAction">Delegate that is typically left null and just plays sVOInfo. However, if this is not the case,
	/// such as if it needs to play list of VO (with the method's required overload below this one to play that VO list), then set the 
	/// customPlayAction and do not send in an sVOInfo</param>
	protected void AddInactivityTimer(VOController.sVOInfo sVOInfo, float inactivityTime = DEFAULT_INACTIVITY_TIME, Action customPlayAction = null)
	{
		// Adding the same VO again does nothing, so the first call decides the time and action.
		if (!m_InactivityTimers.ContainsKey(sVOInfo))
		{
			m_InactivityTimers.Add(sVOInfo, new Timer(inactivityTime));
			Action onDone = null;
			if (customPlayAction == null)
			{
				onDone += () =>
				{
					VOController.Instance.PlayVO(sVOInfo);
				};
			}
			else
			{
				// A custom action replaces the default play; it must play the VO itself if that is
				// wanted.
				onDone = customPlayAction;
			}
			// Restarting the timer after the action makes the prompt repeat every inactivity
			// interval until the timer is stopped.
			onDone += () => { m_InactivityTimers[sVOInfo].Start(); };
			// The wrapper calls onDone when the timer fires, so it uses the delegate as it stands
			// after every step above has run.
			m_InactivityTimers[sVOInfo].m_OnDone = () => { onDone(); };
		}
	}

	/// <summary>
	/// Method that creates a timer that is keyed on the first VO in the VO list.
	/// </summary>
	/// <param name="sVOInfoList">The list of VO to play after the inactivity time has elapsed</param>
	/// <param name="inactivityTime">Amount of seconds to wait before playing the VO.</param>
	/// <param name="customPlayAction">Allows for any customized action to be perfomed after the inactivity time elapses.</param>
	protected void AddInactivityTimer(List<VOController.sVOInfo> sVOInfoList, float inactivityTime = DEFAULT_INACTIVITY_TIME, Action customPlayAction = null)
	{
		// With no custom action, the timer plays the whole list shuffled, keyed on its first
		// entry.
		if (customPlayAction == null)
		{
			AddInactivityTimer(sVOInfoList[0], inactivityTime, () =>
			{
				VOController.Instance.PlayShuffledVO(sVOInfoList);
			});
		}
		else
		{
			AddInactivityTimer(sVOInfoList[0], inactivityTime, customPlayAction);
		}
	}

	/// <summary>
	/// Method that creates a Do-Not-Play timer that can either have a customized duration of use the default that is applied in a method
	/// call higher up. This method keys off the VO that is passed in as the action key.
	/// </summary>
	/// <param name="sVOInfo">VO data keyed as the action to inactivate for the duration of doNotPlayTime</param>
	/// <param name="doNotPlayTime">Optional parameter to give a custom length of time to the VO action. Used e.g. planting vo should
	/// not play for longer than a few seconds but weed uprooting could play for 10+ seconds.</param>
	protected void AddDoNotPlayTimer(VOController.sVOInfo sVOInfo, float doNotPlayTime = -1.0f)
	{
		if (!m_DoNotPlayTimers.ContainsKey(sVOInfo))
		{
			// A negative time, such as the default -1, means the configured do-not-play time is
			// used.
			m_DoNotPlayTimers.Add(sVOInfo, new Timer(doNotPlayTime >= 0 ? doNotPlayTime : m_DoNotPlayTime));
		}
	}

	/// <summary>
	/// Version of timer that does the same as the VOData doNotPlay timer, but takes in a vo list and assigns it to the first
	/// VO in the list.
	/// </summary>
	/// <param name="sVOInfoList">List to key off the first VO in its list</param>
	/// <param name="doNotPlayTime">Optional time to customize how long before another VO is able to play. Defaults to the configured do-not-play time</param>
	protected void AddDoNotPlayTimer(List<VOController.sVOInfo> sVOInfoList, float doNotPlayTime = -1.0f)
	{
		// The default is resolved here as well, so a negative value never reaches the single-VO
		// overload.
		AddDoNotPlayTimer(sVOInfoList[0], doNotPlayTime >= 0 ? doNotPlayTime : m_DoNotPlayTime);
	}
}
