using UnityEngine;

namespace Utilities
{
	/// <summary>
	/// A key and value Unity can serialize (derive a concrete class per key and value type).
	/// </summary>
	[System.Serializable]
	public class SerializableKeyValuePair<TKey, TValue>
	{
		[SerializeField]
		protected TKey m_Key;
		[SerializeField]
		protected TValue m_Value;

		public TKey Key
		{
			get { return m_Key; }
		}

		public TValue Value
		{
			get { return m_Value; }
		}
	}
}
