/*
 * On a tap, highlights the sprinkle item and copies its brush colour and texture onto every canvas
 * in m_Canvases, then logs the choice.
 */
using UnityEngine;

public class SprinkleItemManager : ItemManager
{
	#region Fields

	public SprinklesCanvas[] m_Canvases;

	#endregion

	#region Protected methods

	protected override void OnItemTouchTap(ItemContainer itemContainer)
	{
		base.OnItemTouchTap(itemContainer);

		m_ScrollData.HighlightItem(itemContainer.ScrollDataItem.ItemId);

		// The cast requires every item here to be a RevealColourScrollDataItem; any other type
		// throws InvalidCastException.
		Color brushColour = ((RevealColourScrollDataItem)itemContainer.ScrollDataItem).m_BrushColour;
		Texture2D brushTexture = ((RevealColourScrollDataItem)itemContainer.ScrollDataItem).m_BrushTexture;

		foreach (SprinklesCanvas canvas in m_Canvases)
        {
            canvas.BrushColor = brushColour;
            canvas.BrushTexture = brushTexture;
        }
		
		Telemetry.CandyTree_SparkleColorSelected(itemContainer.m_ItemId);
	}

	#endregion
}
