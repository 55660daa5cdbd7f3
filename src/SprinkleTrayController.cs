///-------------------------------------------------
/// Sprinkle Tray Controller
///-------------------------------------------------

using UnityEngine;

public class SprinkleTrayController : MonoBehaviour 
{
    #region Private Constants
    const float SCROLL_TO_VELOCITY = 1200.0f;
    const float AUTO_SCROLL_TIME = 1.3f;
    #endregion

	#region Exposed Variables
	[SerializeField]
	protected CandyGardenScrollItemController m_ScrollItemController;

	[SerializeField]
	protected UIPanel m_UIPanel;
	#endregion

    /// <summary>
    /// Stops the fallback loop scroll after AUTO_SCROLL_TIME seconds.
    /// </summary>
    private Timer m_AutoScrollTimer = new Timer(AUTO_SCROLL_TIME);

	#region Properties
	public bool IsTrayClosed
	{
		// A tray with no panel counts as closed.
		get { return m_UIPanel == null ? true : m_UIPanel.IsHidden; }
	}

	public UIPanel TrayPanel
	{
		get { return m_UIPanel; }
	}
	#endregion

	#region Unity Callback Methods

	protected void Awake()
	{
        m_AutoScrollTimer.m_OnDone = m_ScrollItemController.StopScroll;
	}

	protected virtual void Update()
	{
        m_AutoScrollTimer.Update();
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Closes the tray.
	/// </summary>
	public virtual void CloseTray()
	{
		if(m_UIPanel != null && m_UIPanel.IsHidden == false)
		{
			m_UIPanel.Hide(true, false);
		}
	}

	/// <summary>
	/// Opens the tray.
	/// </summary>
	public virtual void OpenTray()
	{
		if(m_UIPanel != null && m_UIPanel.IsHidden)
		{
			m_UIPanel.Show(true, true);

			string snapToElement = string.Empty;
			string scrollToElement = string.Empty;

			//SCROLL BEHAVIOR:
			//We need to scroll up to see the icons to make
			//a good mix on first open. I know this is hard coded
			//a bit but for this purpose it will work.
			GenericFunctions.GetScrollToParameters(m_ScrollItemController.ItemContainers, ref snapToElement, ref scrollToElement);
			// When no target element is found, the tray scrolls in a loop for a fixed time.
			// Otherwise it snaps to one item and then scrolls to the other.
			if(string.IsNullOrEmpty(snapToElement) || string.IsNullOrEmpty(scrollToElement))
			{
                m_AutoScrollTimer.Start();
                m_ScrollItemController.ScrollLoop(SCROLL_TO_VELOCITY, true);
			}
			else
			{
				m_ScrollItemController.SnapToItem(snapToElement);
                m_ScrollItemController.ScrollTo(SCROLL_TO_VELOCITY, scrollToElement, false, false);
			}

		}
	}
	#endregion

}
