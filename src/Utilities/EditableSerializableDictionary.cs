using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
	/// <summary>
	/// A dictionary edited as a serialized list of pairs; OnAfterDeserialize builds the dictionary
	/// from the list after it is loaded.
	/// </summary>
	[System.Serializable]
	public class EditableSerializableDictionary<TKey, TValue, TPair> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver where TPair : SerializableKeyValuePair<TKey, TValue>
	{
		[SerializeField]
		protected List<TPair> m_KeyValuePairList = new List<TPair>();

		/// <summary>
		/// Rebuilds the dictionary from the list; a later pair replaces an earlier one with the same
		/// key.
		/// </summary>
		public virtual void OnAfterDeserialize()
		{
			Clear();
			foreach (TPair pair in m_KeyValuePairList)
			{
				this[pair.Key] = pair.Value;
			}
		}

		public virtual void OnBeforeSerialize()
		{
		}
	}
}
