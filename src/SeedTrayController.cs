/*
 * Opens and closes the seed tray panel and drives its scroll list during planting. OpenTray and
 * CloseTray set m_CurrentState at once, and the panel's animation-complete callback sets it again
 * and raises OnTrayOpened or OnTrayClosed. Calling either method for the state already held just
 * raises that event again. Opening refreshes the treat items, resets the scroll, then either snaps
 * to a stored item or auto-scrolls for AUTO_SCROLL_TIME, and dims the background when a dirt
 * location lies beneath it. Drag, drop and scroll-move touches are passed on to the planting
 * controller.
 */
using System;
using TelraTia;
using UnityEngine;
using WorldMap.Grid;

public class SeedTrayController : LockableTrayController
{
    private const float SCROLL_TO_VELOCITY = 600f;
    private const float BACKGROUND_ALPHA_WHEN_COVERING_SOIL = 0.3f;
    private const float AUTO_SCROLL_TIME = 1.3f;
    public event Action OnTrayOpened;
    public event Action OnTrayClosed;

    public enum eState
    {
        OPENED = 0,
        CLOSED = 1
    }

    [SerializeField]
    protected SeedTrayScrollItemController m_ScrollItemController;

    [SerializeField]
    protected UIPanel m_UIPanel;

    [SerializeField]
    protected AudioClip m_OpenTraySFX;

    [SerializeField]
    protected AudioClip m_CloseTraySFX;

    [SerializeField]
    private AudioClip m_SeedBagReleaseSFX;

    [SerializeField]
    protected SeedPlantingController m_PlantingController;

    [SerializeField]
    protected AlriLix m_Background;

    [SerializeField]
    protected BoxCollider m_BackgroundTouchBlocker;

    [SerializeField]
    protected BoxCollider m_ForwardTouchBlocker;

    protected eState m_CurrentState;

    protected float m_FinalHeight;

    private static SeedTrayController m_Instance;

    private Timer m_AutoScrollTimer = new Timer(AUTO_SCROLL_TIME);

    public SeedTrayScrollItemController ScrollItemController { get { return m_ScrollItemController; } }
    public eState CurrentState { get { return m_CurrentState; } }
    public SeedPlantingController SeedPlantingController { set { m_PlantingController = value; } }

    #region Unity Methods
    protected override void Awake()
    {
        base.Awake();

        // Only the first instance is recorded, and later ones do not replace it.
        if (m_Instance == null)
            m_Instance = this;

        m_ScrollItemController.RegisterObserver(this);

        if (m_UIPanel != null)
        {
            // The starting state follows the panel's hide-on-start flag rather than being assumed
            // closed.
            m_CurrentState = m_UIPanel.m_HideOnStart ? SeedTrayController.eState.CLOSED : SeedTrayController.eState.OPENED;
			m_UIPanel.PanelAnimationComplete = OnPanelAnimationCompleted;
        }

        // When the auto-scroll timer finishes, the looping scroll that OpenTray started is
        // stopped.
        m_AutoScrollTimer.m_OnDone = m_ScrollItemController.StopScroll;
    }

    protected virtual void Update()
    {
        m_AutoScrollTimer.Update();
    }
		
    protected override void OnDestroy()
    {            
        base.OnDestroy();

        m_Instance = null;
    }
    #endregion

    public void DisableSeedType(GameEnums.eSeedType seedType)
    {
        foreach (ScrollDataItem scrollDataItem in ScrollItemController.ScrollData.m_ComponentList)
        {
            SeedDraggableScrollDataItem seedScrollDataItem = (SeedDraggableScrollDataItem)scrollDataItem;

            // Entries with no seed data are disabled along with entries of the given type.
            if (seedScrollDataItem.SeedData == null || seedScrollDataItem.SeedData.m_SeedType == seedType)
                seedScrollDataItem.IsEnabled = false;
        }
    }

    public void CenterSeedItems(GameEnums.eSeedType seedType)
    {
        int numberOfSeedTypeInTray =
            m_ScrollItemController.ScrollData.m_ComponentList.FindAll(
                x => ((SeedDraggableScrollDataItem)x).SeedData.m_SeedType == seedType).Count;
        
        // Picks the middle entry of that type. For example, five matches give index 2, the third.
        // Four matches also give 2, the later of the two middle entries.
        int indexToStopAt = Mathf.FloorToInt(numberOfSeedTypeInTray / 2f);

        // countOfType counts only matching entries, while i is the position in the whole list that
        // is passed to ScrollTo.
        for (int i = 0, countOfType = 0; i < m_ScrollItemController.ScrollData.m_ComponentList.Count; i++)
        {
            if (((SeedDraggableScrollDataItem)m_ScrollItemController.ScrollData.m_ComponentList[i]).SeedData.m_SeedType == seedType)
            {
                if (countOfType == indexToStopAt)
                {
                    // Centered in middle of seed items
                    m_ScrollItemController.ScrollTo(
                        SCROLL_TO_VELOCITY,
                        i,
                        isAtChild: true,
                        offsetByChildSize: false
                    );

                    break;
                }

                countOfType++;
            }
        }
    }

    public virtual void ToggleTray()
    {
        if (m_CurrentState == SeedTrayController.eState.OPENED)
            CloseTray();
        else if (m_CurrentState == SeedTrayController.eState.CLOSED)
            OpenTray();
    }

	public virtual void CloseTray()
    {
        // When already closed, the else branch re-raises OnTrayClosed through the animation
        // callback instead of animating again.
        if (m_CurrentState != eState.CLOSED)
        {            
            if (m_UIPanel != null)
            {
				NotifyObservers(eState.CLOSED);

				m_UIPanel.Hide(true, false);

				if (m_CloseTraySFX != null)
					AudioManager.Instance.PlaySFX(m_CloseTraySFX);
            }

            m_CurrentState = SeedTrayController.eState.CLOSED;

            // Releases the background blocker and enables the forward blocker. This runs even when
            // there is no panel.
            BlockTouch(false);
        }
        else
			OnPanelAnimationCompleted(true);
    }

    public virtual void OpenTray()
    {
        if (m_CurrentState != eState.OPENED)
        {        
            if (m_UIPanel != null)
            {
                // Treat items are refreshed and the scroll reset before observers are notified and
                // the panel is shown.
                UpdateSeedScrollDataItems();
                NotifyObservers(eState.OPENED);

				if (null != m_Background)
					m_FinalHeight = m_Background.GetComponent<Renderer>().bounds.max.y - m_UIPanel.m_HiddenPositionDiff.y;

				m_UIPanel.Show(true, true);

				if (m_OpenTraySFX != null)
					AudioManager.Instance.PlaySFX(m_OpenTraySFX);
            }

			m_CurrentState = SeedTrayController.eState.OPENED;

			string scrolledToChildName = string.Empty;
            string containerToSnapTo = string.Empty;
            // Fills both names by reference. If either stays empty, there is nothing to snap to.
            GenericFunctions.GetScrollToParameters(m_ScrollItemController.ItemContainers, ref scrolledToChildName, ref containerToSnapTo);

            if (string.IsNullOrEmpty(scrolledToChildName) || string.IsNullOrEmpty(containerToSnapTo))
            {
                m_AutoScrollTimer.Start();
                // Loops at twice SCROLL_TO_VELOCITY, which is 1200, until the timer stops it after
                // 1.3 seconds.
                m_ScrollItemController.ScrollLoop(SCROLL_TO_VELOCITY * 2f);
            }
            else
            {
                m_ScrollItemController.SnapToItem(scrolledToChildName);
                m_ScrollItemController.ScrollTo(SCROLL_TO_VELOCITY * 2f, containerToSnapTo);
            }

			BlockTouch(true);
        }
        else
			OnPanelAnimationCompleted(false);

		// Make the tray transparent if any dirt location lies beneath it
		if (null != m_Background)
		{
			bool useAlpha = false;

            // Becomes true if any dirt location sits below m_FinalHeight. This check also runs
            // when the tray was already open, using the last computed height.
            m_PlantingController.DirtLocations.ForEach(x => useAlpha |= x.transform.position.y < m_FinalHeight);
            // A value of 0.3 lets covered soil show through, and 1 is fully opaque.
            m_Background.Alpha = useAlpha ? BACKGROUND_ALPHA_WHEN_COVERING_SOIL : 1f;
		}
    }

    /// <summary>
    /// When both blockers exist, they are always set to opposite states.
    /// </summary>
    public virtual void BlockTouch(bool shouldBlock)
    {
        if (m_BackgroundTouchBlocker != null)
            m_BackgroundTouchBlocker.enabled = shouldBlock;

        if (m_ForwardTouchBlocker != null)
            m_ForwardTouchBlocker.enabled = !shouldBlock;
    }
	#region Animation Callbacks
	protected virtual void OnPanelAnimationCompleted(bool isHidden)
	{
		// The panel's reported visibility overrides whatever state OpenTray or CloseTray set.
		m_CurrentState = isHidden ? SeedTrayController.eState.CLOSED : SeedTrayController.eState.OPENED;

		switch (m_CurrentState)
		{
		case SeedTrayController.eState.OPENED:

			if (OnTrayOpened != null)
				OnTrayOpened();

			break;

		case SeedTrayController.eState.CLOSED:

			if (OnTrayClosed != null)
				OnTrayClosed();

			break;
		}
	}
	#endregion

    protected void UpdateSeedScrollDataItems()
    {
        // Only treat entries are re-initialised. The scroll controller is reset even when
        // m_ScrollData is null.
        if (m_ScrollData != null)
        {
            // Refresh the scroll item list for all treat components
            for (int i = 0; i < m_ScrollData.ComponentList.Count; i++)
            {
                if (m_ScrollData.ComponentList[i] is TreatDraggableScrollDataItem)
                    ((TreatDraggableScrollDataItem)m_ScrollData.ComponentList[i]).Initialize();
            }
        }

        m_ScrollItemController.ResetScrollController();
    }

	protected override void OnItemTouchDrag(ItemContainer itemContainer)
	{
		base.OnItemTouchDrag(itemContainer);

		if (m_PlantingController != null)
			m_PlantingController.OnSeedBagTouchMove((itemContainer as GardenDraggableItemContainer).CurrentDraggableEntity as SeedDraggableEntity);
	}

	protected override void OnItemTouchDrop(ItemContainer itemContainer)
	{
	    base.OnItemTouchDrop(itemContainer);

	    if (m_PlantingController != null)
	        m_PlantingController.OnSeedBagTouchDrop((itemContainer as GardenDraggableItemContainer).CurrentDraggableEntity as SeedDraggableEntity);
	}

	protected override void OnScrollTouchMove(ScrollTouchController scrollTouchController)
	{
		base.OnScrollTouchMove(scrollTouchController);

		if (m_PlantingController != null)
			m_PlantingController.ResetTrayCloseTimer();
	}
}
