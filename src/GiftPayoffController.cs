using System;
using System.Collections;
using TelraTia.Extensions;
using UnityEngine;

/// <summary>
/// Shows the decoration earned by a wish: a gift box opens, the decoration pops out of it, then
/// flies into DecorativeRewardTarget (the treasure chest button) and the payoff is done.
/// </summary>
public class GiftPayoffController : MonoBehaviour
{
	protected const float BOX_OPEN_DELAY = 0.5f;
	protected const float REWARD_SCALE_IN_TIME = 0.4f;
	protected const float REWARD_SHOW_TIME = 1.5f;
	protected const float REWARD_FLY_TIME = 0.8f;
	protected const float REWARD_FLY_END_SCALE = 0.3f;

	[SerializeField]
	protected GiftBox m_GiftBox;
	/// <summary>
	/// Shows the decoration; switched to the decoration's asset name.
	/// </summary>
	[SerializeField]
	protected AlriLix m_RewardSprite;
	[SerializeField]
	protected AudioClip m_BoxOpenSFX;

	protected GameEnums.DecorativeItemType? m_DecorativeRewardItemType;
	protected Transform m_DecorativeRewardTarget;
	protected Action m_OnPayoffComplete;
	protected Vector3 m_RewardStartPosition;
	protected Vector3 m_RewardStartScale = Vector3.one;
	protected bool m_HasRewardStart;

	/// <summary>
	/// The decoration shown; null when the payoff grants none.
	/// </summary>
	public GameEnums.DecorativeItemType? DecorativeRewardItemType
	{
		get { return m_DecorativeRewardItemType; }
		set { m_DecorativeRewardItemType = value; }
	}

	/// <summary>
	/// Where the decoration flies to at the end.
	/// </summary>
	public Transform DecorativeRewardTarget
	{
		get { return m_DecorativeRewardTarget; }
		set { m_DecorativeRewardTarget = value; }
	}

	/// <summary>
	/// Plays the payoff of DecorativeRewardItemType and calls onComplete once the decoration has
	/// reached the target.
	/// </summary>
	public void ShowPayoff(Action onComplete)
	{
		m_OnPayoffComplete = onComplete;
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(PlayPayoff());
	}

	protected IEnumerator PlayPayoff()
	{
		if (m_RewardSprite != null)
		{
			// The sprite's authored spot and size are where each payoff starts from.
			if (!m_HasRewardStart)
			{
				m_RewardStartPosition = m_RewardSprite.transform.localPosition;
				m_RewardStartScale = m_RewardSprite.transform.localScale;
				m_HasRewardStart = true;
			}
			m_RewardSprite.transform.localPosition = m_RewardStartPosition;
			m_RewardSprite.transform.localScale = Vector3.zero;
			m_RewardSprite.gameObject.SetActive(true);
			if (m_DecorativeRewardItemType.HasValue)
			{
				m_RewardSprite.SwitchSprite(m_DecorativeRewardItemType.Value.ToString().EnumToAssetName());
			}
		}

		if (m_GiftBox != null)
		{
			m_GiftBox.gameObject.SetActive(true);
			m_GiftBox.IsOpen = false;
		}

		yield return new WaitForSeconds(BOX_OPEN_DELAY);

		// The box opens and the decoration pops out.
		if (m_GiftBox != null)
		{
			m_GiftBox.IsOpen = true;
		}
		if (m_BoxOpenSFX != null)
		{
			AudioManager.Instance.PlaySFX(m_BoxOpenSFX);
		}
		InactivityVOController.Instance.PlayVO(VOData.PAYOFF_PRESENT_REVEAL_ALL);

		if (m_RewardSprite != null)
		{
			iTween.ScaleTo(m_RewardSprite.gameObject, iTween.Hash("scale", m_RewardStartScale, "time", REWARD_SCALE_IN_TIME, "easetype", iTween.EaseType.easeOutQuad));
		}

		yield return new WaitForSeconds(REWARD_SCALE_IN_TIME + REWARD_SHOW_TIME);

		// The decoration flies into the chest.
		if (m_RewardSprite != null && m_DecorativeRewardTarget != null)
		{
			iTween.MoveTo(m_RewardSprite.gameObject, iTween.Hash("position", m_DecorativeRewardTarget.position, "time", REWARD_FLY_TIME, "easetype", iTween.EaseType.easeInQuad));
			iTween.ScaleTo(m_RewardSprite.gameObject, iTween.Hash("scale", m_RewardStartScale * REWARD_FLY_END_SCALE, "time", REWARD_FLY_TIME, "easetype", iTween.EaseType.easeInQuad));
			yield return new WaitForSeconds(REWARD_FLY_TIME);
		}

		if (m_RewardSprite != null)
		{
			m_RewardSprite.gameObject.SetActive(false);
		}
		if (m_GiftBox != null)
		{
			m_GiftBox.gameObject.SetActive(false);
		}

		Action onComplete = m_OnPayoffComplete;
		m_OnPayoffComplete = null;
		if (onComplete != null)
		{
			onComplete();
		}
	}
}
