/// <summary>
/// Hands out the item touches of the scroll controllers it observes: taps, drags and drops of
/// item containers, and scroll moves. Subclasses override the handlers they need.
/// </summary>
public class ItemManager : SubjectObserver
{
	public ScrollData m_ScrollData;

	protected virtual void Awake()
	{
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		BaseItemController.ItemNotification notification = args as BaseItemController.ItemNotification;
		if (notification == null)
		{
			return;
		}

		switch (notification.m_State)
		{
			case BaseItemController.eNotifyState.ITEM_TAPPED:
				OnItemTouchTap(notification.m_ItemContainer);
				break;
			case BaseItemController.eNotifyState.ITEM_DRAGGED:
				OnItemTouchDrag(notification.m_ItemContainer);
				break;
			case BaseItemController.eNotifyState.ITEM_DROPPED:
				OnItemTouchDrop(notification.m_ItemContainer);
				break;
			case BaseItemController.eNotifyState.SCROLL_MOVED:
				OnScrollTouchMove(notification.m_TouchController);
				break;
		}
	}

	protected virtual void OnItemTouchTap(ItemContainer itemContainer)
	{
	}

	protected virtual void OnItemTouchDrag(ItemContainer itemContainer)
	{
	}

	protected virtual void OnItemTouchDrop(ItemContainer itemContainer)
	{
	}

	protected virtual void OnScrollTouchMove(ScrollTouchController scrollTouchController)
	{
	}
}
