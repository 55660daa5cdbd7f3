using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's save storage on PlayerPrefs: typed values by key, the first-time (FTUX) flags and
/// counters. Values of keys registered with AddEncryptedKey are stored encoded as text.
/// </summary>
public class SaveManager
{
	#region Constants
	private const string KEY_FTUX_TUTORIALS_COMPLETED = "FTUXTutorialsCompleted";
	private const string KEY_TOTAL_SEEDS_PLANTED = "TotalSeedsPlanted";
	private const string KEY_IS_FIRST_COMPLETABLE_WISH = "IsFirstCompletableWish";
	private const string KEY_IS_FIRST_DRAG_HINT_SEEN = "IsFirstDragHintSeen";
	private const string KEY_IS_FIRST_TAP_HINT_SEEN = "IsFirstTapHintSeen";
	private const string KEY_IS_FIRST_TREAT_TRAY_HINT_SEEN = "IsFirstTreatTrayHintSeen";
	private const string KEY_IS_FIRST_FRUIT_TRAY_HINT_SEEN = "IsFirstFruitTrayHintSeen";
	private const string KEY_IS_FIRST_HARVEST = "IsFirstHarvest";
	private const string KEY_IS_FIRST_SEED_PLANTING = "IsFirstSeedPlanting";
	private const string KEY_IS_FIRST_SUN_REQUEST = "IsFirstSunRequest";
	private const string KEY_IS_FIRST_WATER_REQUEST = "IsFirstWaterRequest";
	#endregion

	#region Static
	private static SaveManager m_Instance;

	/// <summary>
	/// Created on first use.
	/// </summary>
	public static SaveManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new SaveManager();
			}
			return m_Instance;
		}
	}
	#endregion

	#region Members
	private HashSet<string> m_EncryptedKeys = new HashSet<string>();

	/// <summary>
	/// Not saved: true at the start of every run of the game, until the welcome VO has played.
	/// </summary>
	private bool m_IsNewSessionGardenVO = true;
	#endregion

	#region Flags and Counters
	/// <summary>
	/// Number of FTUX tutorials done, which is also the index of the next one.
	/// </summary>
	public int FTUXTutorialsCompleted
	{
		get { return Load(KEY_FTUX_TUTORIALS_COMPLETED, 0); }
		set { Save(KEY_FTUX_TUTORIALS_COMPLETED, value); }
	}

	/// <summary>
	/// Seeds planted since the start (or the last reset).
	/// </summary>
	public int TotalSeedsPlanted
	{
		get { return Load(KEY_TOTAL_SEEDS_PLANTED, 0); }
		set { Save(KEY_TOTAL_SEEDS_PLANTED, value); }
	}

	public bool IsFirstCompletableWish
	{
		get { return Load(KEY_IS_FIRST_COMPLETABLE_WISH, true); }
		set { Save(KEY_IS_FIRST_COMPLETABLE_WISH, value); }
	}

	public bool IsFirstDragHintSeen
	{
		get { return Load(KEY_IS_FIRST_DRAG_HINT_SEEN, false); }
		set { Save(KEY_IS_FIRST_DRAG_HINT_SEEN, value); }
	}

	public bool IsFirstTapHintSeen
	{
		get { return Load(KEY_IS_FIRST_TAP_HINT_SEEN, false); }
		set { Save(KEY_IS_FIRST_TAP_HINT_SEEN, value); }
	}

	public bool IsFirstTreatTrayHintSeen
	{
		get { return Load(KEY_IS_FIRST_TREAT_TRAY_HINT_SEEN, false); }
		set { Save(KEY_IS_FIRST_TREAT_TRAY_HINT_SEEN, value); }
	}

	public bool IsFirstFruitTrayHintSeen
	{
		get { return Load(KEY_IS_FIRST_FRUIT_TRAY_HINT_SEEN, false); }
		set { Save(KEY_IS_FIRST_FRUIT_TRAY_HINT_SEEN, value); }
	}

	public bool IsFirstHarvest
	{
		get { return Load(KEY_IS_FIRST_HARVEST, true); }
		set { Save(KEY_IS_FIRST_HARVEST, value); }
	}

	public bool IsFirstSeedPlanting
	{
		get { return Load(KEY_IS_FIRST_SEED_PLANTING, true); }
		set { Save(KEY_IS_FIRST_SEED_PLANTING, value); }
	}

	public bool IsFirstSunRequest
	{
		get { return Load(KEY_IS_FIRST_SUN_REQUEST, true); }
		set { Save(KEY_IS_FIRST_SUN_REQUEST, value); }
	}

	public bool IsFirstWaterRequest
	{
		get { return Load(KEY_IS_FIRST_WATER_REQUEST, true); }
		set { Save(KEY_IS_FIRST_WATER_REQUEST, value); }
	}

	public bool IsNewSessionGardenVO
	{
		get { return m_IsNewSessionGardenVO; }
		set { m_IsNewSessionGardenVO = value; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// From now on the value of this key is written and read encoded. Callers register the key
	/// before each use, since the list is not saved.
	/// </summary>
	public void AddEncryptedKey(string key)
	{
		m_EncryptedKeys.Add(key);
	}

	/// <summary>
	/// The saved value of the key, or defaultValue when the key was never saved or holds another
	/// type. Handles int, float, bool and string.
	/// </summary>
	public T Load<T>(string key, T defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}

		object value;
		if (m_EncryptedKeys.Contains(key))
		{
			string text = Decode(PlayerPrefs.GetString(key, null));
			value = (text == null) ? null : FromText(text, typeof(T));
		}
		else
		{
			value = ReadPlain(key, typeof(T));
		}

		return (value is T) ? (T)value : defaultValue;
	}

	public void Save(string key, int value)
	{
		if (m_EncryptedKeys.Contains(key))
		{
			SaveEncoded(key, value.ToString(CultureInfo.InvariantCulture));
		}
		else
		{
			PlayerPrefs.SetInt(key, value);
		}
	}

	public void Save(string key, float value)
	{
		if (m_EncryptedKeys.Contains(key))
		{
			SaveEncoded(key, value.ToString("R", CultureInfo.InvariantCulture));
		}
		else
		{
			PlayerPrefs.SetFloat(key, value);
		}
	}

	/// <summary>
	/// Booleans are stored as the int 1 or 0.
	/// </summary>
	public void Save(string key, bool value)
	{
		Save(key, value ? 1 : 0);
	}

	public void Save(string key, string value)
	{
		if (m_EncryptedKeys.Contains(key))
		{
			SaveEncoded(key, value ?? string.Empty);
		}
		else
		{
			PlayerPrefs.SetString(key, value ?? string.Empty);
		}
	}

	/// <summary>
	/// Writes everything saved so far to storage.
	/// </summary>
	public void Save()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Puts the first-time flags and counters back to their values for a new player, so the hints,
	/// first requests and the seed count before garden events start over.
	/// </summary>
	public void ResetFTUXSaveData()
	{
		FTUXTutorialsCompleted = 0;
		TotalSeedsPlanted = 0;
		IsFirstCompletableWish = true;
		IsFirstDragHintSeen = false;
		IsFirstTapHintSeen = false;
		IsFirstTreatTrayHintSeen = false;
		IsFirstFruitTrayHintSeen = false;
		IsFirstHarvest = true;
		IsFirstSeedPlanting = true;
		IsFirstSunRequest = true;
		IsFirstWaterRequest = true;
		Save();
	}
	#endregion

	#region Private Methods
	private object ReadPlain(string key, Type type)
	{
		if (type == typeof(int))
		{
			return PlayerPrefs.GetInt(key, 0);
		}
		if (type == typeof(float))
		{
			// A whole number saved as an int still reads as a float.
			return PlayerPrefs.GetFloat(key, (float)PlayerPrefs.GetInt(key, 0));
		}
		if (type == typeof(bool))
		{
			return PlayerPrefs.GetInt(key, 0) != 0;
		}
		if (type == typeof(string))
		{
			return PlayerPrefs.GetString(key, null);
		}
		return null;
	}

	private object FromText(string text, Type type)
	{
		if (type == typeof(string))
		{
			return text;
		}
		if (type == typeof(int))
		{
			int intValue;
			return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue) ? (object)intValue : null;
		}
		if (type == typeof(float))
		{
			float floatValue;
			return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue) ? (object)floatValue : null;
		}
		if (type == typeof(bool))
		{
			int boolValue;
			return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out boolValue) ? (object)(boolValue != 0) : null;
		}
		return null;
	}

	private void SaveEncoded(string key, string text)
	{
		PlayerPrefs.SetString(key, Encode(text));
	}

	/// <summary>
	/// A simple reversible encoding: the UTF-8 bytes in Base64.
	/// </summary>
	private static string Encode(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	/// <summary>
	/// Null when the stored text is not an encoded value (for example a value saved before its key
	/// was registered).
	/// </summary>
	private static string Decode(string encoded)
	{
		if (encoded == null)
		{
			return null;
		}
		try
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
		}
		catch (FormatException)
		{
			return null;
		}
	}
	#endregion
}
