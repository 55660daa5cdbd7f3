using System.Collections.Generic;
using System.Globalization;
using System.Security;
using UnityEngine;

/// <summary>
/// Tuning values by key (timers, limits, frequencies), read from the configuration data file when
/// the scene's instance wakes. A key that is missing or not a number gives the caller's default.
/// </summary>
public class ConfigurationManager : SingletonComponent<ConfigurationManager>
{
	#region Constants
	private const string CONFIGURATION_PATH = "Config/Configuration";
	private const string VALUE_TAG = "Value";
	private const string KEY_ATTRIBUTE = "key";
	private const string VALUE_ATTRIBUTE = "value";
	#endregion

	#region Members
	private Dictionary<string, string> m_Values = new Dictionary<string, string>();
	#endregion

	#region SingletonComponent
	public override void Initialize()
	{
		base.Initialize();
		LoadConfiguration();
	}
	#endregion

	#region Public Methods
	public int GetIntValue(string key, int defaultValue)
	{
		string text;
		int value;
		if (m_Values.TryGetValue(key, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		return defaultValue;
	}

	public float GetFloatValue(string key, float defaultValue)
	{
		string text;
		float value;
		if (m_Values.TryGetValue(key, out text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		return defaultValue;
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Reads every &lt;Value key="..." value="..."/&gt; child of the file's root. Without the file
	/// every lookup gives its default.
	/// </summary>
	private void LoadConfiguration()
	{
		m_Values.Clear();

		TextAsset file = Resources.Load(CONFIGURATION_PATH) as TextAsset;
		if (file == null)
		{
			Debug.LogWarning("ConfigurationManager: no configuration at " + CONFIGURATION_PATH + ", defaults are used");
			return;
		}

		foreach (SecurityElement element in TelraTia.Extensions.SecurityElementExtensions.RootChildren(file.text))
		{
			if (element.Tag == VALUE_TAG && element.Attribute(KEY_ATTRIBUTE) != null && element.Attribute(VALUE_ATTRIBUTE) != null)
			{
				m_Values[element.Attribute(KEY_ATTRIBUTE)] = element.Attribute(VALUE_ATTRIBUTE);
			}
		}
	}
	#endregion
}
