using UnityEngine;

/// <summary>
/// One entry of a scroll list. It lives under its ScrollData; its visual (m_ToBeDisplayed) is
/// moved into the item container the scroll controller makes for it. m_ItemCollider gives the
/// entry's size in the list; m_HighlightItem is shown while the entry is highlighted.
/// </summary>
public class ScrollDataItem : MonoBehaviour
{
	public string m_ItemId;
	public GameObject m_ToBeDisplayed;
	public Collider m_ItemCollider;
	public GameObject m_HighlightItem;

	public string ItemId
	{
		get { return m_ItemId; }
		set { m_ItemId = value; }
	}

	public virtual void SetHighlighted(bool isHighlighted)
	{
		if (m_HighlightItem != null)
		{
			m_HighlightItem.SetActive(isHighlighted);
		}
	}
}
