/*
 * Extends plant data with stem-stripe and candy-stripe ramp candidates, adding one random pick of
 * each before the base adds leaf, stem and sprite entries.
 */
using System.Collections.Generic;

using UnityEngine;

public class TreatDataInfo : PlantDataInfo
{
	protected List<string> m_StemStripeColorRampPath = new List<string>();

	protected List<string> m_CandyStripeColorRampPath = new List<string>();

	public List<string> StemStripeColorRampPath
	{
		get
		{
			return m_StemStripeColorRampPath;
		}
		set
		{
			m_StemStripeColorRampPath = value;
		}
	}

	public List<string> CandyStripeColorRampPath
	{
		get
		{
			return m_CandyStripeColorRampPath;
		}
		set
		{
			m_CandyStripeColorRampPath = value;
		}
	}

	public override Dictionary<string, object> GetPlantInfo()
	{
		// Unlike leaf and stem, an empty stripe list is allowed and simply omits that key.
		if (m_StemStripeColorRampPath.Count > 0)
		{
			m_PlantInfo.Add("StemStripe", m_StemStripeColorRampPath[Random.Range(0, m_StemStripeColorRampPath.Count)]);
		}

		if (m_CandyStripeColorRampPath.Count > 0)
		{
			m_PlantInfo.Add("CandyStripe", m_CandyStripeColorRampPath[Random.Range(0, m_CandyStripeColorRampPath.Count)]);
		}

		return base.GetPlantInfo();
	}
}
