using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list Unity can serialize inside another list (derive a concrete class per element type).
/// </summary>
[System.Serializable]
public class SerializableList<T>
{
	[SerializeField]
	protected List<T> m_List = new List<T>();

	public T this[int index]
	{
		get { return m_List[index]; }
		set { m_List[index] = value; }
	}

	public void Add(T item)
	{
		m_List.Add(item);
	}

	public void Clear()
	{
		m_List.Clear();
	}
}
