/*
 * Adds an optional harvest name and amount to a plant's display dictionary, on top of the base
 * leaf, stem and sprite entries.
 */
using System.Collections.Generic;

public class FruitDataInfo : PlantDataInfo
{
	protected string m_HarvestablePlantName = string.Empty;

	protected int m_HarvestableAmount = -1;

	public string HarvestablePlantName
	{
		get
		{
			return m_HarvestablePlantName;
		}
		set
		{
			m_HarvestablePlantName = value;
		}
	}

	public int HarvestableAmount
	{
		get
		{
			return m_HarvestableAmount;
		}
		set
		{
			m_HarvestableAmount = value;
		}
	}

	public override Dictionary<string, object> GetPlantInfo()
	{
		if (!string.IsNullOrEmpty(m_HarvestablePlantName))
		{
			m_PlantInfo.Add("HarvestablePlant", m_HarvestablePlantName);
		}

		// The default of -1, or zero, leaves the amount key out.
		if (m_HarvestableAmount > 0)
		{
			m_PlantInfo.Add("HarvestableAmount", m_HarvestableAmount);
		}

		return base.GetPlantInfo();
	}
}
