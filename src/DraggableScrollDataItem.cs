/// <summary>
/// A scroll list entry that can be dragged out of its tray while m_IsDraggable is set.
/// </summary>
public class DraggableScrollDataItem : ScrollDataItem
{
	public bool m_IsDraggable = true;
}
