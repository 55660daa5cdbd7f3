using Utilities;

namespace Utilities
{
	[System.Serializable]
	public class StringAlriLixListPair : SerializableKeyValuePair<string, System.Collections.Generic.List<AlriLix>> { }

	[System.Serializable]
	public class StringAlriLixListDictionary : EditableSerializableDictionary<string, System.Collections.Generic.List<AlriLix>, StringAlriLixListPair>
	{
        public override void OnAfterDeserialize()
        {
            // Rebuilt from the serialized list so the dictionary mirrors it after every load.
            Clear();
            for (int i = 0; i < m_KeyValuePairList.Count; ++i)
            {
                if (!ContainsKey(m_KeyValuePairList[i].Key)
                    && !string.IsNullOrEmpty(m_KeyValuePairList[i].Key))
                {
                    Add(m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value);
                }
                else
                {
                    // Duplicate or empty keys get the list index appended, e.g. a second "a" at
                    // index 3 becomes "a3", so entries are kept instead of dropped; the index is
                    // appended again while that key is already taken.
                    string key = m_KeyValuePairList[i].Key + i;
                    while (ContainsKey(key))
                    {
                        key += i;
                    }
                    Add(key, m_KeyValuePairList[i].Value);
                }
            }
        }
	}
}
