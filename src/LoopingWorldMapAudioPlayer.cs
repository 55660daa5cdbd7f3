/*
 * Plays an optional one-shot start clip, then switches to a looping clip when a pause-aware timer
 * sized to the start clip's length runs out. Stopping cancels that pending switch and, unless the
 * stop is complete, plays an end clip if the looping clip was playing.
 */
using UnityEngine;

public class LoopingWorldMapAudioPlayer : WorldMapAudioPlayer
{
	[SerializeField]
	protected AudioClip m_LoopingSFX;

	[SerializeField]
	protected AudioClip m_EndSFX;

	protected Timer m_StartSFXTimer;

	protected override void Awake()
	{
		base.Awake();
		if (m_StartSFX != null)
		{
			// The timer exists only when a start clip does, which PlaySFX relies on.
			m_StartSFXTimer = new Timer(m_StartSFX.length);
			m_StartSFXTimer.IsHandlingPauseManager = true;
		}
	}

	protected override void Update()
	{
		base.Update();
		if (m_StartSFXTimer != null)
		{
			m_StartSFXTimer.Update();
		}
	}

	public override void PlaySFX()
	{
		if (m_StartSFX != null)
		{
			m_AudioSource.loop = false;
			base.PlaySFX();
			m_StartSFXTimer.m_OnDone = OnStartSFXDone;
			m_StartSFXTimer.Start();
		}
		else
		{
			OnStartSFXDone();
		}
	}

	public override void StopSFX(bool completely = false)
	{
		// Checked before the base stop, which would otherwise hide that the loop was audible.
		bool wasPlayingLoop = m_AudioSource.isPlaying && m_AudioSource.clip == m_LoopingSFX;
		base.StopSFX(completely);
		if (m_StartSFXTimer != null)
		{
			// Dropping the callback keeps an interrupted start clip from handing off to the loop.
			m_StartSFXTimer.m_OnDone = null;
			m_StartSFXTimer.Stop();
		}
		if (wasPlayingLoop && !completely)
		{
			PlaySFXAtWorldMapLocation(m_EndSFX, base.transform.position);
			m_AudioSource.loop = false;
		}
	}

	protected virtual void OnStartSFXDone()
	{
		if (m_LoopingSFX != null)
		{
			PlaySFXAtWorldMapLocation(m_LoopingSFX, base.transform.position);
			m_AudioSource.loop = true;
		}
	}
}
