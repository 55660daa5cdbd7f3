using UnityEngine;
using TelraTia.Extensions;

public class MultipleTreatsSeedColorRamp : SeedColorRamp
{
	public GameObject[] m_Treats;

	override public void Setup(SeedData seedData)
	{
		base.Setup(seedData);

		// Turn off all treats that are not in use.
		foreach (GameObject treat in m_Treats) {
			// Only a child whose name equals the treat's asset name stays active.
			treat.SetActive(seedData.m_Treat.ToString().EnumToAssetName() == treat.name);
		}
	}
}
