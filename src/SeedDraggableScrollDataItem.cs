///-------------------------------------------------
/// Seed Draggable Scroll Data Item
/// this class is specifically used to be a handler for the seed draggable scroll data item
/// it's not necessarily reusable, because the item is not responsible for instantiting the object
/// 
/// examples of this are the seeds and the fruits that we have that 
/// populate the corresponding scroll views 
///-------------------------------------------------

using UnityEngine;

/// <summary>
/// Holds a tray entry's SeedData and shows locked or disabled entries faded.
/// </summary>
public class SeedDraggableScrollDataItem : DraggableScrollDataItem
{
	private const float LOCKED_ITEM_TRANSPARENCY = 0.4f;

	#region Exposed Editor Variables
	[SerializeField]
	protected SeedData m_SeedData;
	#endregion

	#region Protected Variables
	protected bool m_IsEnabled = true;
    protected bool m_IsUnlocked = true;
	#endregion

	#region Properties
	/// <summary>
	/// The entry shows at full alpha only while it is both enabled and unlocked, else faded.
	/// </summary>
	public bool IsEnabled
	{
		get {return m_IsEnabled;}
		set 
		{
			m_IsEnabled = value;
			SetAlpha(m_IsEnabled && m_IsUnlocked);
		}
	}

	public SeedData SeedData
	{
		get { return m_SeedData; }
	}

    public bool IsUnlocked
    {
        get { return m_IsUnlocked;}
        set 
        { 
            m_IsUnlocked = value;
            SetAlpha(m_IsEnabled && m_IsUnlocked);
        }
    }
	#endregion

	private void SetAlpha(bool enabled)
	{
		float alpha = enabled ? 1.0f : LOCKED_ITEM_TRANSPARENCY;
		
		// Includes inactive children, so sprites that are shown later get the same alpha.
		AlriLix[] sprites = m_ToBeDisplayed.GetComponentsInChildren<AlriLix>(true);
		foreach(AlriLix sprite in sprites)
		{
			sprite.Alpha = alpha;
		}
	}
}
