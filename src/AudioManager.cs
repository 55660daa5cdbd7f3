using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the garden music, jingles and sound effects through AudioSources it owns, keeps the
/// music, SFX and voice-over settings, and pauses effects, voice-over and world sounds while the
/// game is paused.
/// </summary>
public class AudioManager : SingletonComponent<AudioManager>, IPausable
{
	/// <summary>
	/// A looping effect: an optional start clip, then the loop clip until stopped, then an
	/// optional end clip.
	/// </summary>
	protected class LoopingSFX
	{
		public AudioSource m_Source;
		public AudioClip m_LoopClip;
		public AudioClip m_EndClip;
		public float m_Volume;
		public bool m_IsStarting;
	}

	/// <summary>
	/// An effect waiting for its delay to run out.
	/// </summary>
	protected class DelayedSFX
	{
		public AudioClip m_Clip;
		public bool m_Loop;
		public float m_TimeLeft;
	}

	protected const string SFX_PATH = "Audio/SFX/";
	protected const string MUSIC_PATH = "Audio/Music/";

	/// <summary>
	/// Seconds over which one music layer fades into the next.
	/// </summary>
	protected const float CROSS_FADE_TIME = 1.5f;

	[SerializeField]
	protected float m_MusicVolume = 1.0f;
	[SerializeField]
	protected float m_SFXVolume = 1.0f;

	protected AudioSource m_MusicSource;
	protected AudioSource m_FadingMusicSource;
	protected AudioSource m_JingleSource;
	protected string m_CurrentMusicName;
	protected float m_CrossFadeRatio = 1.0f;

	protected List<AudioSource> m_SFXSources = new List<AudioSource>();
	protected HashSet<AudioSource> m_LoopingSources = new HashSet<AudioSource>();
	protected List<AudioSource> m_PausedSFXSources = new List<AudioSource>();
	protected Dictionary<string, LoopingSFX> m_LoopingSFX = new Dictionary<string, LoopingSFX>();
	protected List<DelayedSFX> m_DelayedSFX = new List<DelayedSFX>();
	protected List<WorldMapAudioPlayer> m_WorldMapAudioPlayers = new List<WorldMapAudioPlayer>();

	protected PausableComponent m_PauseComponent;
	protected bool m_IsSFXPaused;

	protected bool m_IsMusicMuted;
	protected bool m_IsSFXMuted;
	protected bool m_IsVOEnabled = true;

	#region Properties
	public bool IsMusicMuted
	{
		get { return m_IsMusicMuted; }
	}

	public bool IsSFXMuted
	{
		get { return m_IsSFXMuted; }
	}

	public bool IsVOEnabled
	{
		get { return m_IsVOEnabled; }
	}

	public bool IsPlayingMusic
	{
		get { return m_MusicSource.isPlaying; }
	}
	#endregion

	#region MonoBehaviour
	protected override void Awake()
	{
		base.Awake();

		m_MusicSource = CreateSource(true);
		m_FadingMusicSource = CreateSource(true);
		m_JingleSource = CreateSource(false);

		m_PauseComponent = new PausableComponent(this);
	}

	protected override void OnDestroy()
	{
		if (m_PauseComponent != null)
		{
			m_PauseComponent.Unregister();
			m_PauseComponent = null;
		}
		base.OnDestroy();
	}

	protected void Update()
	{
		UpdateMusicVolume();

		if (m_IsSFXPaused)
		{
			return;
		}

		// Delayed effects count down only while effects are not paused.
		for (int i = m_DelayedSFX.Count - 1; i >= 0; i--)
		{
			DelayedSFX delayed = m_DelayedSFX[i];
			delayed.m_TimeLeft -= Time.deltaTime;
			if (delayed.m_TimeLeft <= 0.0f)
			{
				m_DelayedSFX.RemoveAt(i);
				PlayClip(delayed.m_Clip, delayed.m_Loop);
			}
		}

		// A start clip that has ended hands over to the loop clip.
		foreach (KeyValuePair<string, LoopingSFX> entry in new List<KeyValuePair<string, LoopingSFX>>(m_LoopingSFX))
		{
			LoopingSFX looping = entry.Value;
			if (looping.m_IsStarting && !looping.m_Source.isPlaying)
			{
				looping.m_IsStarting = false;
				if (looping.m_LoopClip != null)
				{
					looping.m_Source.clip = looping.m_LoopClip;
					looping.m_Source.loop = true;
					looping.m_Source.Play();
				}
				else
				{
					// Nothing to loop: the effect is over.
					m_LoopingSFX.Remove(entry.Key);
					m_LoopingSources.Remove(looping.m_Source);
				}
			}
		}
	}
	#endregion

	#region Music
	/// <summary>
	/// Plays a music layer (e.g. "SSCCG_MUSIC_IG_Layer2") in a loop. The layer already playing is
	/// left alone. With crossFade the new layer takes over at the same point in the music while
	/// the old one fades out.
	/// </summary>
	public void PlayGardenMusic(string layer, bool crossFade)
	{
		if (m_IsMusicMuted)
		{
			return;
		}
		if (layer == m_CurrentMusicName && m_MusicSource.isPlaying)
		{
			return;
		}

		AudioClip clip = LoadClip(MUSIC_PATH, layer);
		if (clip == null)
		{
			Debug.LogError("AudioManager: no music clip " + layer);
			return;
		}

		if (crossFade && m_MusicSource.isPlaying)
		{
			AudioSource previous = m_MusicSource;
			m_MusicSource = m_FadingMusicSource;
			m_FadingMusicSource = previous;

			m_MusicSource.clip = clip;
			m_MusicSource.loop = true;
			m_MusicSource.Play();
			// The layers share their beat, so the new one starts where the old one is.
			if (clip.length > 0.0f)
			{
				m_MusicSource.time = previous.time % clip.length;
			}
			m_CrossFadeRatio = 0.0f;
		}
		else
		{
			m_FadingMusicSource.Stop();
			m_MusicSource.clip = clip;
			m_MusicSource.loop = true;
			m_MusicSource.Play();
			m_CrossFadeRatio = 1.0f;
		}

		m_CurrentMusicName = layer;
		UpdateMusicVolume();
	}

	/// <summary>
	/// Plays a jingle once over the music.
	/// </summary>
	public void PlayJingle(string jingleName)
	{
		if (m_IsMusicMuted)
		{
			return;
		}

		AudioClip clip = LoadClip(MUSIC_PATH, jingleName);
		if (clip == null)
		{
			Debug.LogError("AudioManager: no jingle clip " + jingleName);
			return;
		}

		m_JingleSource.clip = clip;
		m_JingleSource.volume = m_MusicVolume;
		m_JingleSource.Play();
	}

	protected void UpdateMusicVolume()
	{
		if (m_CrossFadeRatio < 1.0f)
		{
			m_CrossFadeRatio = Mathf.Clamp01(m_CrossFadeRatio + Time.deltaTime / CROSS_FADE_TIME);
			if (m_CrossFadeRatio >= 1.0f)
			{
				m_FadingMusicSource.Stop();
			}
		}

		m_MusicSource.volume = m_MusicVolume * m_CrossFadeRatio;
		m_FadingMusicSource.volume = m_MusicVolume * (1.0f - m_CrossFadeRatio);
	}
	#endregion

	#region SFX
	public void PlaySFX(AudioClip clip, bool loop = false, float delay = 0.0f)
	{
		if (clip == null || m_IsSFXMuted)
		{
			return;
		}

		if (delay > 0.0f)
		{
			DelayedSFX delayed = new DelayedSFX();
			delayed.m_Clip = clip;
			delayed.m_Loop = loop;
			delayed.m_TimeLeft = delay;
			m_DelayedSFX.Add(delayed);
		}
		else
		{
			PlayClip(clip, loop);
		}
	}

	/// <summary>
	/// Plays the effect named e.g. "SSCCG_IG_ZoomIn", looked up under Audio/SFX/.
	/// </summary>
	public void PlaySFX(string sfxName, bool loop = false, float delay = 0.0f)
	{
		if (m_IsSFXMuted)
		{
			return;
		}

		AudioClip clip = LoadClip(SFX_PATH, sfxName);
		if (clip == null)
		{
			Debug.LogError("AudioManager: no SFX clip " + sfxName);
			return;
		}
		PlaySFX(clip, loop, delay);
	}

	/// <summary>
	/// Starts a looping effect under a tag: the start clip once, then the loop clip until
	/// StopLoopingSFX. A tag that is already playing keeps playing unless restart is set.
	/// </summary>
	public void PlayLoopingSFX(string tag, AudioClip startClip, AudioClip loopClip, AudioClip endClip, float volume = 1.0f, bool restart = false)
	{
		if (m_LoopingSFX.ContainsKey(tag))
		{
			if (!restart)
			{
				return;
			}
			StopLoopingSFX(tag, true);
		}

		if (startClip == null && loopClip == null)
		{
			return;
		}

		LoopingSFX looping = new LoopingSFX();
		looping.m_Source = GetFreeSFXSource();
		looping.m_LoopClip = loopClip;
		looping.m_EndClip = endClip;
		looping.m_Volume = volume;
		looping.m_IsStarting = startClip != null;

		m_LoopingSources.Add(looping.m_Source);
		m_LoopingSFX.Add(tag, looping);

		looping.m_Source.clip = looping.m_IsStarting ? startClip : loopClip;
		looping.m_Source.loop = !looping.m_IsStarting;
		looping.m_Source.volume = volume * m_SFXVolume;
		looping.m_Source.Play();
		if (m_IsSFXPaused)
		{
			looping.m_Source.Pause();
			m_PausedSFXSources.Add(looping.m_Source);
		}
	}

	/// <summary>
	/// Starts a looping effect that has no start or end clip.
	/// </summary>
	public void PlayLoopingSFX(string tag, AudioClip loopClip, float volume = 1.0f, bool restart = false)
	{
		PlayLoopingSFX(tag, null, loopClip, null, volume, restart);
	}

	/// <summary>
	/// Starts a looping effect named e.g. "SSCCG_AMB_Sunny", looked up under Audio/SFX/.
	/// </summary>
	public void PlayLoopingSFX(string tag, string loopSFXName, float volume = 1.0f, bool restart = false)
	{
		AudioClip clip = LoadClip(SFX_PATH, loopSFXName);
		if (clip == null)
		{
			Debug.LogError("AudioManager: no SFX clip " + loopSFXName);
			return;
		}
		PlayLoopingSFX(tag, null, clip, null, volume, restart);
	}

	public bool IsLoopingSFXPlaying(string tag)
	{
		return m_LoopingSFX.ContainsKey(tag);
	}

	/// <summary>
	/// Stops the looping effect of the tag. Unless stopped immediately, its end clip then plays
	/// once; the tag is free again at once either way.
	/// </summary>
	public void StopLoopingSFX(string tag, bool immediately = false)
	{
		LoopingSFX looping;
		if (!m_LoopingSFX.TryGetValue(tag, out looping))
		{
			return;
		}

		m_LoopingSFX.Remove(tag);
		m_LoopingSources.Remove(looping.m_Source);
		m_PausedSFXSources.Remove(looping.m_Source);

		if (!immediately && looping.m_EndClip != null)
		{
			// The source becomes a plain one-shot and is free again when the end clip is over.
			looping.m_Source.clip = looping.m_EndClip;
			looping.m_Source.loop = false;
			looping.m_Source.Play();
		}
		else
		{
			looping.m_Source.Stop();
			looping.m_Source.loop = false;
		}
	}

	protected void PlayClip(AudioClip clip, bool loop)
	{
		AudioSource source = GetFreeSFXSource();
		source.clip = clip;
		source.loop = loop;
		source.volume = m_SFXVolume;
		source.Play();
	}

	/// <summary>
	/// A source that neither plays, waits paused, nor carries a looping effect; a new one is added
	/// when all are busy.
	/// </summary>
	protected AudioSource GetFreeSFXSource()
	{
		foreach (AudioSource source in m_SFXSources)
		{
			if (!source.isPlaying && !m_LoopingSources.Contains(source) && !m_PausedSFXSources.Contains(source))
			{
				return source;
			}
		}

		AudioSource newSource = CreateSource(false);
		newSource.mute = m_IsSFXMuted;
		m_SFXSources.Add(newSource);
		return newSource;
	}
	#endregion

	#region World map players
	public void RegisterWorldMapAudioPlayer(WorldMapAudioPlayer player)
	{
		if (!m_WorldMapAudioPlayers.Contains(player))
		{
			m_WorldMapAudioPlayers.Add(player);
		}
	}

	public void UnregisterWorldMapAudioPlayer(WorldMapAudioPlayer player)
	{
		m_WorldMapAudioPlayers.Remove(player);
	}
	#endregion

	#region Pause
	public void OnPause()
	{
		PauseVOSFX();
		foreach (WorldMapAudioPlayer player in new List<WorldMapAudioPlayer>(m_WorldMapAudioPlayers))
		{
			player.Pause();
		}
	}

	public void OnResume()
	{
		ResumeVOSFX();
		foreach (WorldMapAudioPlayer player in new List<WorldMapAudioPlayer>(m_WorldMapAudioPlayers))
		{
			player.Resume();
		}
	}

	/// <summary>
	/// Continues the effects and voice-over held by a pause, even while the game itself stays
	/// paused (e.g. a view opened over the paused garden). World sounds stay paused.
	/// </summary>
	public void ResumeVOSFX()
	{
		m_IsSFXPaused = false;
		foreach (AudioSource source in m_PausedSFXSources)
		{
			source.UnPause();
		}
		m_PausedSFXSources.Clear();

		if (!VOController.IsInstanceNull)
		{
			VOController.Instance.Resume();
		}
	}

	protected void PauseVOSFX()
	{
		m_IsSFXPaused = true;
		foreach (AudioSource source in m_SFXSources)
		{
			if (source.isPlaying)
			{
				source.Pause();
				m_PausedSFXSources.Add(source);
			}
		}

		if (!VOController.IsInstanceNull)
		{
			VOController.Instance.Pause();
		}
	}
	#endregion

	protected AudioSource CreateSource(bool loop)
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.loop = loop;
		return source;
	}

	/// <summary>
	/// Looks under the folder first, then takes the name as a path of its own.
	/// </summary>
	protected AudioClip LoadClip(string folder, string clipName)
	{
		AudioClip clip = Resources.Load<AudioClip>(folder + clipName);
		if (clip == null)
		{
			clip = Resources.Load<AudioClip>(clipName);
		}
		return clip;
	}
}
