///-------------------------------------------------
/// Seed Container
///-------------------------------------------------

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds scene references to seven treat container objects and two bag sprite layers; shows one
/// container per treat and recolours both bag layers with one ramp texture.
/// </summary>
public class SeedContainer : MonoBehaviour
{
	#region Exposed Variables
	[SerializeField]
	List<GameObject> m_TreatColorRampObjects;

	[SerializeField]
	List<string> m_BagOverlayIcons;

	[SerializeField]
	AlriLix m_BagOverlay;

	[SerializeField]
	AlriLix m_BagUnderlay;

	//seed containers
	[SerializeField]
	GameObject m_ClassicCandy;
	[SerializeField]
	GameObject m_CandyCorn;
	[SerializeField]
	GameObject m_Donut;
	[SerializeField]
	GameObject m_Lollypop;
	[SerializeField]
	GameObject m_Marshmallows;
	[SerializeField]
	GameObject m_MuffinCupcake;
    [SerializeField]
    GameObject m_Macaron;
	#endregion

	/// <summary>
	/// Static, so every SeedContainer shares it: it holds the icon picked by the most recent
	/// SetBagColorRamps call on any instance, and stays empty until the first call.
	/// </summary>
	private static string m_BagIconName = string.Empty;

	public static string BagIconName {
		get { return m_BagIconName; }
	}

	/// <summary>
	/// Returns the serialized list itself, so a caller that changes it changes this component's
	/// list.
	/// </summary>
	public List<GameObject> GetColorRampList()
	{
		return m_TreatColorRampObjects;
	}


	/// <summary>
	/// Sets the right container active.
	/// </summary>
	/// <param name="treat">Treat.</param>
	public void SetRightContainerActive(GameEnums.eTreat treat)
	{
		// All seven are switched off first so that at most one stays on; a treat with no case
		// below leaves every container hidden.
		m_ClassicCandy.SetActive(false);
		m_CandyCorn.SetActive(false);
		m_Donut.SetActive(false);
		m_Lollypop.SetActive(false);
		m_Marshmallows.SetActive(false);
		m_MuffinCupcake.SetActive(false);
		m_Macaron.SetActive(false);

		switch(treat)
		{
			// EGG_CANDY is shown with the m_ClassicCandy object.
			case GameEnums.eTreat.EGG_CANDY:
			m_ClassicCandy.SetActive(true);
			break;
			
			case GameEnums.eTreat.CANDY_CORN:
			m_CandyCorn.SetActive(true);
			break;
			
			case GameEnums.eTreat.MUFFIN_CUPCAKE:
			m_MuffinCupcake.SetActive(true);
			break;
			
			case GameEnums.eTreat.LOLLYPOP:
			m_Lollypop.SetActive(true);
			break;
			
			case GameEnums.eTreat.DONUT:
			m_Donut.SetActive(true);
			break;
			
			case GameEnums.eTreat.MARSHMALLOWS:
			m_Marshmallows.SetActive(true);
			break;
			case GameEnums.eTreat.MACARON:
			m_Macaron.SetActive(true);
			break;
		}
	}

    /// <summary>
    /// Sets the bag color ramps.
    /// </summary>
    /// <param name="texturePath">Texture path.</param>
    public void SetBagColorRamps(string texturePath)
    {
        Shader shader = GenericFunctions.GetDefaultColorRampShader();

        // When nothing loads at this path the cast gives null; the icon is still switched below,
        // but neither layer gets a ramp.
        Texture tex = Resources.Load(texturePath) as Texture;

        //S'was more for debug than anything
        //but I decided to make it permenant
        m_BagIconName = m_BagOverlayIcons[Random.Range(0, m_BagOverlayIcons.Count)];
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Count-1; with three icons it is 0, 1 or 2.
        m_BagOverlay.SwitchSprite(m_BagIconName);

        // Reading renderer.material gives this renderer its own material instance, so the shader
        // and texture set here do not spread to other objects using the shared material.
        Renderer renderer = m_BagOverlay.GetComponent<Renderer>();
        if (renderer != null && tex != null)
        {
            renderer.material.shader = shader;
            renderer.material.SetTexture("_RampTex", tex);
            renderer = null;
        }

        // The underlay takes the same shader and texture as the overlay, so both bag layers use
        // one ramp.
        renderer = m_BagUnderlay.GetComponent<Renderer>();
        if (renderer != null && tex != null)
        {
            renderer.material.shader = shader;
            renderer.material.SetTexture("_RampTex", tex);
            renderer = null;
        }
    }
}
