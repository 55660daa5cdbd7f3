/*
 * Scroll list entry for a sprinkle colour choice. Init picks a grey icon sprite and its highlight
 * counterpart by treat, then tints the icon through a colour-ramp shader fed with m_ColourRamp.
 * SprinkleItemManager reads m_BrushColour and m_BrushTexture when the item is tapped.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEnums;

public class RevealColourScrollDataItem : ScrollDataItem
{
	/// <summary>
	/// Several treats share one sprite. A treat missing from either map makes Init throw
	/// KeyNotFoundException from the dictionary lookup.
	/// </summary>
	protected readonly Dictionary<eTreat, string> ICON_MAP = new Dictionary<eTreat, string>
	{
		{eTreat.CANDY_CANE, "GrayRoundSprinkels"},
		{eTreat.CANDY_CORN, "GrayRoundSprinkels"},
		{eTreat.DONUT, "GrayLongSprinkels"},
		{eTreat.EGG_CANDY, "GrayHearthSprinkels"},
		{eTreat.FLOWER_CANDY, "GrayRoundSprinkels"},
		{eTreat.GUMMY_BEAR, "GrayHearthSprinkels"}, 
		{eTreat.JELLY_BEAN, "GrayHearthSprinkels"},
		{eTreat.JELLY_HEART, "GrayRoundSprinkels"}, 
		{eTreat.LOLLYPOP, "GrayRoundSprinkels"}, 
		{eTreat.MACARON, "GrayLongSprinkels"}, 
		{eTreat.MARSHMALLOWS, "GrayHearthSprinkels"},
		{eTreat.MUFFIN_CUPCAKE, "GrayLongSprinkels"}
	};

	/// <summary>
	/// Uses the same keys as ICON_MAP; each value is the matching icon name with a PressOl suffix.
	/// </summary>
	protected readonly Dictionary<eTreat, string> HIGHLIGHT_MAP = new Dictionary<eTreat, string>
	{
		{eTreat.CANDY_CANE, "GrayRoundSprinkelsPressOl"},
		{eTreat.CANDY_CORN, "GrayRoundSprinkelsPressOl"},
		{eTreat.DONUT, "GrayLongSprinkelsPressOl"},
		{eTreat.EGG_CANDY, "GrayHearthSprinkelsPressOl"},
		{eTreat.FLOWER_CANDY, "GrayRoundSprinkelsPressOl"},
		{eTreat.GUMMY_BEAR, "GrayHearthSprinkelsPressOl"}, 
		{eTreat.JELLY_BEAN, "GrayHearthSprinkelsPressOl"},
		{eTreat.JELLY_HEART, "GrayRoundSprinkelsPressOl"}, 
		{eTreat.LOLLYPOP, "GrayRoundSprinkelsPressOl"}, 
		{eTreat.MACARON, "GrayLongSprinkelsPressOl"}, 
		{eTreat.MARSHMALLOWS, "GrayHearthSprinkelsPressOl"},
		{eTreat.MUFFIN_CUPCAKE, "GrayLongSprinkelsPressOl"}
	};
	
	public Color m_BrushColour;
	public Texture2D m_BrushTexture;
	
	[SerializeField] protected AlriLix m_Icon;
	[SerializeField] protected Texture2D m_ColourRamp;
	
	public void Init(eTreat treat)
	{
		m_Icon.SwitchSprite(ICON_MAP[treat]);
		// Reading Renderer.material gives this renderer its own material instance, so the shader
		// and ramp change only this icon.
		m_Icon.GetComponent<Renderer>().material.shader = GenericFunctions.GetDefaultColorRampShader();
		m_Icon.GetComponent<Renderer>().material.SetTexture("_RampTex", m_ColourRamp);

		m_HighlightItem.GetComponent<AlriLix>().SwitchSprite(HIGHLIGHT_MAP[treat]);
		m_HighlightItem.GetComponent<AlriLix>().Alpha = 1;
	}
}
