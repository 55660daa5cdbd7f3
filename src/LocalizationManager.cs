using System.Collections.Generic;
using System.Globalization;
using System.Security;
using UnityEngine;

/// <summary>
/// Localized strings by key, read from the strings data file. The language in use is the system
/// language when the file has texts in it, else English.
/// </summary>
public class LocalizationManager
{
	#region Constants
	private const string STRINGS_PATH = "Localization/Strings";
	private const string STRING_TAG = "String";
	private const string TEXT_TAG = "Text";
	private const string KEY_ATTRIBUTE = "key";
	private const string LANGUAGE_ATTRIBUTE = "language";

	public const string DEFAULT_LANGUAGE = "English";
	public const string UNKNOWN_LANGUAGE = "Unknown";
	#endregion

	#region Static
	private static LocalizationManager m_Instance;

	/// <summary>
	/// Created on first use, which reads the strings and picks the language.
	/// </summary>
	public static LocalizationManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new LocalizationManager();
			}
			return m_Instance;
		}
	}
	#endregion

	#region Members
	/// <summary>
	/// Language name -> (key -> text).
	/// </summary>
	private Dictionary<string, Dictionary<string, string>> m_Strings = new Dictionary<string, Dictionary<string, string>>();
	private string m_Language = DEFAULT_LANGUAGE;
	#endregion

	#region Properties
	/// <summary>
	/// The device's language by its English name ("English", "French", ...), "Unknown" when the
	/// system gives none.
	/// </summary>
	public string CurrentSystemLanguage
	{
		get
		{
			CultureInfo culture = CultureInfo.CurrentUICulture;
			if (culture == null || culture.Equals(CultureInfo.InvariantCulture))
			{
				return UNKNOWN_LANGUAGE;
			}
			CultureInfo neutral = culture.IsNeutralCulture ? culture : culture.Parent;
			if (neutral == null || neutral.Equals(CultureInfo.InvariantCulture))
			{
				neutral = culture;
			}
			return neutral.EnglishName;
		}
	}

	/// <summary>
	/// The language the strings are given in, by the same names as CurrentSystemLanguage.
	/// </summary>
	public string Language
	{
		get { return m_Language; }
	}
	#endregion

	#region Constructor
	private LocalizationManager()
	{
		LoadStrings();

		string systemLanguage = CurrentSystemLanguage;
		m_Language = m_Strings.ContainsKey(systemLanguage) ? systemLanguage : DEFAULT_LANGUAGE;
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// The text of the key in the current language, or in English when it has no translation;
	/// an unknown key gives an empty string.
	/// </summary>
	public string GetLocalizedString(string key)
	{
		string text;
		Dictionary<string, string> strings;
		if (key != null && m_Strings.TryGetValue(m_Language, out strings) && strings.TryGetValue(key, out text))
		{
			return text;
		}
		if (key != null && m_Strings.TryGetValue(DEFAULT_LANGUAGE, out strings) && strings.TryGetValue(key, out text))
		{
			return text;
		}
		return string.Empty;
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Reads &lt;String key="..."&gt;&lt;Text language="..."&gt;text&lt;/Text&gt;...&lt;/String&gt; entries.
	/// </summary>
	private void LoadStrings()
	{
		TextAsset file = Resources.Load(STRINGS_PATH) as TextAsset;
		if (file == null)
		{
			Debug.LogWarning("LocalizationManager: no strings at " + STRINGS_PATH);
			return;
		}

		foreach (SecurityElement stringElement in TelraTia.Extensions.SecurityElementExtensions.RootChildren(file.text))
		{
			string key = stringElement.Attribute(KEY_ATTRIBUTE);
			if (stringElement.Tag != STRING_TAG || key == null || stringElement.Children == null)
			{
				continue;
			}

			foreach (SecurityElement textElement in stringElement.Children)
			{
				string language = textElement.Attribute(LANGUAGE_ATTRIBUTE);
				if (textElement.Tag != TEXT_TAG || language == null)
				{
					continue;
				}

				Dictionary<string, string> strings;
				if (!m_Strings.TryGetValue(language, out strings))
				{
					strings = new Dictionary<string, string>();
					m_Strings.Add(language, strings);
				}
				strings[key] = textElement.Text ?? string.Empty;
			}
		}
	}
	#endregion
}
