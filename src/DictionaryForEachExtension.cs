using System;
using System.Collections.Generic;

/// <summary>
/// ForEach over a dictionary's entries, like List.ForEach.
/// </summary>
public static class DictionaryForEachExtension
{
	/// <summary>
	/// Runs the action on each entry present when the call starts, so the action may add or
	/// remove entries without breaking the loop.
	/// </summary>
	public static void ForEach<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Action<KeyValuePair<TKey, TValue>> action)
	{
		foreach (KeyValuePair<TKey, TValue> entry in new List<KeyValuePair<TKey, TValue>>(dictionary))
		{
			action(entry);
		}
	}
}
