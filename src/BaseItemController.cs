/// <summary>
/// A subject that tells its observers about the items it shows: LOAD_COMPLETE (sent as the bare
/// state) once its item containers are built, and the item touches (sent as an ItemNotification)
/// that ItemManager hands out.
/// </summary>
public class BaseItemController : Subject
{
	public enum eNotifyState
	{
		LOAD_COMPLETE,
		ITEM_TAPPED,
		ITEM_DRAGGED,
		ITEM_DROPPED,
		SCROLL_MOVED
	}

	/// <summary>
	/// An item touch: the container touched, or for SCROLL_MOVED the touch that scrolls.
	/// </summary>
	public class ItemNotification
	{
		public eNotifyState m_State;
		public ItemContainer m_ItemContainer;
		public ScrollTouchController m_TouchController;

		public ItemNotification(eNotifyState state, ItemContainer itemContainer, ScrollTouchController touchController)
		{
			m_State = state;
			m_ItemContainer = itemContainer;
			m_TouchController = touchController;
		}
	}

	public void NotifyItemEvent(eNotifyState state, ItemContainer itemContainer)
	{
		NotifyObservers(new ItemNotification(state, itemContainer, null));
	}

	public void NotifyScrollEvent(ScrollTouchController touchController)
	{
		NotifyObservers(new ItemNotification(eNotifyState.SCROLL_MOVED, null, touchController));
	}
}
