/*
 * Holds one plant type's candidate leaf and stem color ramps and its per-state sprite table, and
 * builds a display dictionary on demand. Subclasses add their keys to the shared m_PlantInfo, then
 * call this base method to finish it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PlantDataInfo
{
	protected List<string> m_LeafColorRampPaths = new List<string>();

	protected List<string> m_StemColorRampPaths = new List<string>();

	protected Dictionary<string, object> m_PlantInfo = new Dictionary<string, object>();

	protected Hashtable m_PlantSpriteDictionary = new Hashtable();

	public List<string> LeafColorRampPaths
	{
		get
		{
			return m_LeafColorRampPaths;
		}
		set
		{
			m_LeafColorRampPaths = value;
		}
	}

	public List<string> StemColorRampPaths
	{
		get
		{
			return m_StemColorRampPaths;
		}
		set
		{
			m_StemColorRampPaths = value;
		}
	}

	public Hashtable PlantSpriteDictionary
	{
		get
		{
			return m_PlantSpriteDictionary;
		}
		set
		{
			m_PlantSpriteDictionary = value;
		}
	}

	public virtual Dictionary<string, object> GetPlantInfo()
	{
		// Unity's integer Random.Range excludes its max, so three paths give index 0, 1 or 2; both
		// lists must be non-empty.
		m_PlantInfo.Add("Leaf", m_LeafColorRampPaths[Random.Range(0, m_LeafColorRampPaths.Count)]);
		m_PlantInfo.Add("Stem", m_StemColorRampPaths[Random.Range(0, m_StemColorRampPaths.Count)]);
		m_PlantInfo.Add("SpriteInfo", m_PlantSpriteDictionary);

		Dictionary<string, object> plantInfo = new Dictionary<string, object>(m_PlantInfo);

		// Clearing after the copy lets the next call add the same keys again without a
		// duplicate-key exception.
		m_PlantInfo.Clear();

		return plantInfo;
	}
}
