using UnityEngine;

/// <summary>
/// Draws attention to its object by scaling it up and back down: each pulse grows the transform
/// to m_PulseScale times its resting scale and shrinks it back over m_PulseDuration. A looping
/// pulse goes on until stopped; otherwise m_PulseCount pulses are played.
/// </summary>
public class PulseHint : MonoBehaviour
{
	[SerializeField]
	protected float m_PulseScale = 1.2f;
	[SerializeField]
	protected float m_PulseDuration = 0.6f;
	[SerializeField]
	protected int m_PulseCount = 3;
	[SerializeField]
	protected string m_PulseSFX;

	protected bool m_IsPulsing;
	protected bool m_IsLooping;
	protected bool m_IsStopping;
	protected float m_Time;
	protected Vector3 m_RestingScale;

	/// <summary>
	/// Starts pulsing from the object's current scale. With restart false a pulse already running
	/// goes on as it is.
	/// </summary>
	public void StartPulsing(bool playSFX = true, bool isLooping = true, bool restart = true)
	{
		if (m_IsPulsing && !restart)
		{
			return;
		}

		if (!m_IsPulsing)
		{
			m_RestingScale = transform.localScale;
		}

		m_IsPulsing = true;
		m_IsLooping = isLooping;
		m_IsStopping = false;
		m_Time = 0.0f;

		if (playSFX && !string.IsNullOrEmpty(m_PulseSFX) && !AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.PlaySFX(m_PulseSFX);
		}
	}

	/// <summary>
	/// Smoothly: the current pulse ends first, shrinking back to the resting scale. Otherwise the
	/// pulse stops at once, and the object goes back to its resting scale when resetScale is set
	/// or keeps its current scale when not.
	/// </summary>
	public void StopPulsing(bool smooth = true, bool resetScale = true)
	{
		if (!m_IsPulsing)
		{
			return;
		}

		if (smooth)
		{
			m_IsStopping = true;
		}
		else
		{
			m_IsPulsing = false;
			if (resetScale)
			{
				transform.localScale = m_RestingScale;
			}
		}
	}

	protected virtual void Update()
	{
		if (!m_IsPulsing)
		{
			return;
		}

		float previousTime = m_Time;
		m_Time += Time.deltaTime;

		int pulseDone = Mathf.FloorToInt(m_Time / m_PulseDuration);
		bool pulseEnded = pulseDone > Mathf.FloorToInt(previousTime / m_PulseDuration);
		if (pulseEnded && (m_IsStopping || (!m_IsLooping && pulseDone >= m_PulseCount)))
		{
			m_IsPulsing = false;
			m_IsStopping = false;
			transform.localScale = m_RestingScale;
			return;
		}

		// Up and back down once per pulse.
		float phase = (m_Time % m_PulseDuration) / m_PulseDuration;
		float factor = 1.0f + (m_PulseScale - 1.0f) * Mathf.Sin(phase * Mathf.PI);
		transform.localScale = m_RestingScale * factor;
	}
}
