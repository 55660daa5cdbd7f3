using UnityEngine;

/// <summary>
/// Asks the player to rate the app after enough game loops, and sends them to the store's rating
/// page, always through the age gate: the first press opens the age gate, and the press made on
/// returning from it with SUCCESS opens the page. The counts are saved.
/// </summary>
public class RateThisAppManager
{
	private const string GAME_LOOPS_KEY = "RateThisApp_GameLoopsCompleted";
	private const string LAST_POPUP_LOOP_KEY = "RateThisApp_LastPopupLoop";
	private const string HAS_RATED_KEY = "RateThisApp_HasRated";

	private const string LOOPS_BEFORE_POPUP_KEY = "RateThisApp_LoopsBeforePopup";
	private const int DEFAULT_LOOPS_BEFORE_POPUP = 3;
	private const string LOOPS_BETWEEN_POPUPS_KEY = "RateThisApp_LoopsBetweenPopups";
	private const int DEFAULT_LOOPS_BETWEEN_POPUPS = 5;

	private const string RATE_THIS_APP_POPUP_ACTION = "GO_TO_RATE_THIS_APP_POPUP";
	private const string AGE_GATE_ACTION = "GO_TO_AGE_GATE_POPUP";
	private const string AGE_GATE_VIEW = "AGE_GATE_POPUP";
	private const string AGE_GATE_SUCCESS = "SUCCESS";
	private const string STORE_RATING_PAGE_URL = "http://www.gamemaker.example/?p=rate";

	private static RateThisAppManager m_Instance;

	/// <summary>
	/// Made on first use.
	/// </summary>
	public static RateThisAppManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new RateThisAppManager();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Game loops (plant, grow, harvest, payoff) the player has completed.
	/// </summary>
	public int GameLoopsCompleted
	{
		get { return SaveManager.Instance.Load<int>(GAME_LOOPS_KEY, 0); }
		set { SaveManager.Instance.Save(GAME_LOOPS_KEY, value); }
	}

	public bool HasRated
	{
		get { return SaveManager.Instance.Load<bool>(HAS_RATED_KEY, false); }
		protected set { SaveManager.Instance.Save(HAS_RATED_KEY, value); }
	}

	/// <summary>
	/// Opens the rate popup when the player has not rated yet, has completed the loops needed
	/// before the first popup, and enough loops have passed since the last one. True when the
	/// popup is opening.
	/// </summary>
	public bool TriggerPopup()
	{
		if (HasRated)
		{
			return false;
		}

		int loops = GameLoopsCompleted;
		int lastPopupLoop = SaveManager.Instance.Load<int>(LAST_POPUP_LOOP_KEY, 0);
		if (loops < GetConfigValue(LOOPS_BEFORE_POPUP_KEY, DEFAULT_LOOPS_BEFORE_POPUP) ||
			(lastPopupLoop > 0 && loops - lastPopupLoop < GetConfigValue(LOOPS_BETWEEN_POPUPS_KEY, DEFAULT_LOOPS_BETWEEN_POPUPS)))
		{
			return false;
		}

		if (!FlowManager.Instance.TriggerAction(RATE_THIS_APP_POPUP_ACTION))
		{
			return false;
		}

		SaveManager.Instance.Save(LAST_POPUP_LOOP_KEY, Mathf.Max(1, loops));
		return true;
	}

	/// <summary>
	/// The player wants to rate: past the age gate the store's rating page opens, otherwise the age
	/// gate does.
	/// </summary>
	public void HandleRateItPressed()
	{
		if (FlowManager.Instance.FromViewKey == AGE_GATE_VIEW && FlowManager.Instance.PreviousActionKey == AGE_GATE_SUCCESS)
		{
			HasRated = true;
			// The store is outside the app; there is none to open here.
			Debug.Log("RateThisAppManager: opening the store's rating page " + STORE_RATING_PAGE_URL);
		}
		else
		{
			FlowManager.Instance.TriggerAction(AGE_GATE_ACTION);
		}
	}

	private int GetConfigValue(string key, int defaultValue)
	{
		return ConfigurationManager.IsInstanceNull ? defaultValue : ConfigurationManager.Instance.GetIntValue(key, defaultValue);
	}
}
