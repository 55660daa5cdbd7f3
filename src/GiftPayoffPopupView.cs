using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// Popup shown after a wish payoff: animates a decorative gift into the treasure chest, or, when
/// the last achievement has no reward, slides in an info button that closes itself after a timer or
/// a tap.
/// </summary>
public class GiftPayoffPopupView : View
{
	protected const float DEFAULT_INFO_BUTTON_WAIT_TIME = 5.0f;
	protected const float INFO_BUTTON_Z_OFFSET = -3.0f;

	protected const string KEY_INFO_BUTTON_WAIT_TIME = "EatingPayoffInfoButtonWaitTime";

	// Serialized fields.
	[SerializeField]
	protected GiftPayoffController m_GiftPayoffController;
	[SerializeField]
	protected UIButton m_NoItemsTappableZone;
	[SerializeField]
	protected GameObject m_Overlay;
	[SerializeField]
	protected UIPanel m_InfoButtonPanel;

	// Internal.
	protected Vector3? m_PrevInfoPanelPosition;
	protected Timer m_InfoButtonTimer;

	// State.
	protected bool m_IsShowingGiftPayoff = true;
	protected bool m_IsPayoffComplete;

	protected override void OnViewOpened()
	{
		base.OnViewOpened();

		Transform chestTransform = TreasureChestManager.Instance.OpenButtonTransform;
		Vector3 chestPosition = chestTransform.position;

		// Explicitly set the target for the controller.
		m_GiftPayoffController.DecorativeRewardTarget = chestTransform;

		// Stays null when no achievement was completed, which selects the info-button branch
		// below.
		GameEnums.DecorativeItemType? decorativeItemType = null;

		// Check if payoff was for a decorative item.
		Achievement lastCompletedAchievement = AchievementManager.Instance.GetLastCompletedAchievement();
		if (lastCompletedAchievement != null)
		{
			// Only the first reward is read; its asset name must map onto a DecorativeItemType
			// member or Enum.Parse throws.
			decorativeItemType = (GameEnums.DecorativeItemType)System.Enum.Parse(typeof(GameEnums.DecorativeItemType),
				lastCompletedAchievement.Rewards[0].m_RewardName.AssetNameToEnum());
		}

		// Decides both the branch here and whether closing runs OnPayoffComplete itself.
		m_IsShowingGiftPayoff = decorativeItemType.HasValue;

		if (m_IsShowingGiftPayoff)
		{
			// Set data and show payoff controller.
			m_GiftPayoffController.DecorativeRewardItemType = decorativeItemType.Value;
			TreasureChestManager.Instance.TreasureChestButtonPanel.Show(true, true);
			m_GiftPayoffController.ShowPayoff(OnPayoffComplete);
		}
		else
		{
			// Show the overlay.
			m_Overlay.SetActive(true);

			// Complete the payoff automatically after a certain time.
			m_InfoButtonTimer = new Timer(ConfigurationManager.Instance.GetFloatValue(
				KEY_INFO_BUTTON_WAIT_TIME, DEFAULT_INFO_BUTTON_WAIT_TIME));
			// OnPayoffComplete is subscribed with += and the timer starts only once the info
			// button has finished sliding in.
			m_InfoButtonTimer.m_OnDone += OnPayoffComplete;

			// Cleared so OnPayoffComplete grants no item and fires no gift telemetry on this path.
			m_GiftPayoffController.DecorativeRewardItemType = null;

			// The handler clears itself after one run so later VO queues do not slide the button
			// in again.
			VOController.Instance.m_OnQueuedVOsEnded = delegate() {
				// Slide in our info button.
				SlideInfoButton();
				VOController.Instance.m_OnQueuedVOsEnded = null;
			};
		}

		// Stop any queued VO.
		VOController.Instance.ClearQueuedVOs();
	}

	protected void Update()
	{
		// Update the info button timer if it exists.
		if (m_InfoButtonTimer != null)
		{
			m_InfoButtonTimer.Update();
		}
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		// The tappable zone is only activated after SlideInfoButton ran, so the timer exists and
		// has started by the time this fires.
		if (m_NoItemsTappableZone.IsFired(subject, args))
		{
			// Stop timer.
			m_InfoButtonTimer.Stop();

			// CLOSE follows once the info button has slid back.
			OnPayoffComplete();
		}
	}

	protected override void StartClosingSequence()
	{
		// Without a gift, the payoff is completed here unless the timer or a tap already did.
		if (!m_IsShowingGiftPayoff)
		{
			OnPayoffComplete();

			// Hide overlay.
			m_Overlay.gameObject.SetActive(false);
		}

		base.StartClosingSequence();
	}

	/// <summary>
	/// Grants the reward, tells AchievementManager the wish payoff is done, then triggers CLOSE to
	/// move on to any next payoff. Only the first call counts, so closing after the timer or a tap
	/// completes nothing again.
	/// </summary>
	protected void OnPayoffComplete()
	{
		if (m_IsPayoffComplete)
		{
			return;
		}
		m_IsPayoffComplete = true;

		if (m_GiftPayoffController.DecorativeRewardItemType.HasValue)
		{
			RewardPayoffTelemetryEvents(m_GiftPayoffController.DecorativeRewardItemType.Value.ToString().EnumToAssetName());

			TreasureChestManager.Instance.AddDecorativeItemData(m_GiftPayoffController.DecorativeRewardItemType.Value);
		}
		AchievementManager.Instance.OnWishPayoffComplete();

		// A stored position means the info button was slid out; CLOSE waits until it has slid back
		// and been restored.
		if (m_PrevInfoPanelPosition.HasValue && m_InfoButtonPanel != null)
		{
			// Slide info button back into chest.
			m_InfoButtonPanel.PanelAnimationComplete = delegate(bool isHidden) {
				// Move the info panel back to its previous position.
				m_InfoButtonPanel.transform.parent.position = m_PrevInfoPanelPosition.Value;

				// Generate next payoff, in the case it exists.
				FlowManager.Instance.TriggerAction("CLOSE", null, null);

				m_InfoButtonPanel.PanelAnimationComplete = null;
			};

			m_InfoButtonPanel.Hide(true, true);
		}
		else if (m_IsShowingGiftPayoff)
		{
			// Generate next payoff, in the case it exists.
			FlowManager.Instance.TriggerAction("CLOSE", null, null);
		}
	}

	protected void SlideInfoButton()
	{
		// Remembered so OnPayoffComplete can put the panel back once it hides.
		m_PrevInfoPanelPosition = m_InfoButtonPanel.transform.parent.position;

		// Move the button to be in front, but behind the tappable zone.
		Vector3 infoPanelPosition = m_PrevInfoPanelPosition.Value;
		// Example: with this view at z = 0 the panel sits at z = -3, in front of the view but
		// still behind the tappable zone.
		infoPanelPosition.z = transform.position.z + INFO_BUTTON_Z_OFFSET;

		m_InfoButtonPanel.transform.parent.position = infoPanelPosition;

		// Tapping and the auto-close timer are enabled only after the slide-in finishes.
		m_InfoButtonPanel.PanelAnimationComplete = delegate(bool isHidden) {
			// Activate tappable area.
			m_NoItemsTappableZone.gameObject.SetActive(true);

			// Start timer.
			m_InfoButtonTimer.Start();

			// Enable pulse.
			m_InfoButtonPanel.GetComponentInChildren<PulseHint>().StartPulsing(false, false, false);

			m_InfoButtonPanel.PanelAnimationComplete = null;
		};

		m_InfoButtonPanel.Show(true, true);
	}

	private void RewardPayoffTelemetryEvents(string itemName)
	{
		Telemetry.Gift_Received(itemName);
		Telemetry.CandyTree_Judge_Payoff();
		if (InAppStore.Instance.IsProductUnlocked("UnlockAll"))
		{
			Telemetry.Gift_Received_Paid(itemName);
		}
		else
		{
			Telemetry.Gift_Received_Trial(itemName);
		}
	}
}
