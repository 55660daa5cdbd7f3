using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays voice-over clips one after another through its own AudioSource. Queued lines wait for
/// the current one; m_OnQueuedVOsEnded fires when the last queued line has finished.
/// </summary>
public class VOController : SingletonComponent<VOController>
{
	/// <summary>
	/// A voice-over line: its clip name, and whether it waits in the queue behind the line that is
	/// playing (queued) or is dropped when another line is playing or waiting.
	/// </summary>
	[Serializable]
	public struct sVOInfo : IEquatable<sVOInfo>
	{
		public string m_VOPath;
		public bool m_IsQueued;

		public sVOInfo(string voPath, bool isQueued = true)
		{
			m_VOPath = voPath;
			m_IsQueued = isQueued;
		}

		public bool Equals(sVOInfo other)
		{
			return m_VOPath == other.m_VOPath && m_IsQueued == other.m_IsQueued;
		}

		public override bool Equals(object obj)
		{
			return obj is sVOInfo && Equals((sVOInfo)obj);
		}

		public override int GetHashCode()
		{
			return (m_VOPath == null ? 0 : m_VOPath.GetHashCode()) ^ (m_IsQueued ? 1 : 0);
		}

		public override string ToString()
		{
			return m_VOPath;
		}
	}

	/// <summary>
	/// Clips are looked up here first, then by their bare name.
	/// </summary>
	protected const string VO_PATH = "Audio/VO/";

	/// <summary>
	/// Called once each time the queue runs dry after playing; assigned with = or += by callers.
	/// </summary>
	public Action m_OnQueuedVOsEnded;

	[SerializeField]
	protected AudioSource m_AudioSource;
	[SerializeField]
	protected float m_Volume = 1.0f;

	protected Queue<sVOInfo> m_QueuedVOs = new Queue<sVOInfo>();
	protected bool m_IsPlaying;
	protected bool m_IsPaused;

	/// <summary>
	/// Per list: the lines still to come in the current shuffled round.
	/// </summary>
	protected Dictionary<List<sVOInfo>, List<sVOInfo>> m_ShuffledRounds = new Dictionary<List<sVOInfo>, List<sVOInfo>>();

	public bool IsPlaying
	{
		get { return m_IsPlaying; }
	}

	protected override void Awake()
	{
		base.Awake();

		if (m_AudioSource == null)
		{
			m_AudioSource = gameObject.AddComponent<AudioSource>();
		}
		m_AudioSource.loop = false;
	}

	protected void Update()
	{
		// A paused source is not playing either, so the end of a line is only checked while
		// running.
		if (m_IsPlaying && !m_IsPaused && !m_AudioSource.isPlaying)
		{
			PlayNextVO();
		}
	}

	/// <summary>
	/// A queued line is added behind the others and starts at once when nothing plays; a line
	/// that is not queued plays only when nothing plays or waits, and is dropped otherwise.
	/// </summary>
	public void PlayVO(sVOInfo vo)
	{
		if (!AudioManager.IsInstanceNull && !AudioManager.Instance.IsVOEnabled)
		{
			// Nothing is heard, but whoever waits for the queue to end is still told.
			if (!m_IsPlaying)
			{
				NotifyQueuedVOsEnded();
			}
			return;
		}

		if (vo.m_IsQueued)
		{
			m_QueuedVOs.Enqueue(vo);
			if (!m_IsPlaying)
			{
				PlayNextVO();
			}
		}
		else if (!m_IsPlaying && m_QueuedVOs.Count == 0)
		{
			m_QueuedVOs.Enqueue(vo);
			PlayNextVO();
		}
	}

	/// <summary>
	/// Plays one line of the list, going through the list in a shuffled order: every line is
	/// heard once before any repeats.
	/// </summary>
	public void PlayShuffledVO(List<sVOInfo> voList)
	{
		if (voList == null || voList.Count == 0)
		{
			return;
		}

		List<sVOInfo> round;
		if (!m_ShuffledRounds.TryGetValue(voList, out round) || round.Count == 0)
		{
			round = new List<sVOInfo>(voList);
			// Fisher-Yates shuffle.
			for (int i = round.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				sVOInfo swap = round[i];
				round[i] = round[j];
				round[j] = swap;
			}
			m_ShuffledRounds[voList] = round;
		}

		sVOInfo vo = round[0];
		round.RemoveAt(0);

		PlayVO(vo);
	}

	/// <summary>
	/// Stops the line that plays and drops the queue, without calling m_OnQueuedVOsEnded.
	/// </summary>
	public void StopVO()
	{
		m_QueuedVOs.Clear();
		m_IsPlaying = false;
		m_IsPaused = false;
		m_AudioSource.Stop();
	}

	/// <summary>
	/// Drops the lines still waiting; the line that plays finishes. The queue then ends with that
	/// line, or at once when none plays.
	/// </summary>
	public void ClearQueuedVOs()
	{
		m_QueuedVOs.Clear();
		if (!m_IsPlaying)
		{
			NotifyQueuedVOsEnded();
		}
	}

	/// <summary>
	/// Holds the line that plays (called by AudioManager on pause).
	/// </summary>
	public void Pause()
	{
		if (m_IsPlaying && !m_IsPaused)
		{
			m_IsPaused = true;
			m_AudioSource.Pause();
		}
	}

	/// <summary>
	/// Continues a held line.
	/// </summary>
	public void Resume()
	{
		if (m_IsPaused)
		{
			m_IsPaused = false;
			m_AudioSource.UnPause();
		}
	}

	protected void PlayNextVO()
	{
		if (m_QueuedVOs.Count == 0)
		{
			m_IsPlaying = false;
			NotifyQueuedVOsEnded();
			return;
		}

		sVOInfo vo = m_QueuedVOs.Dequeue();
		AudioClip clip = LoadClip(vo.m_VOPath);
		if (clip == null)
		{
			Debug.LogError("VOController: no clip for " + vo.m_VOPath);
		}

		m_IsPlaying = true;
		m_AudioSource.clip = clip;
		m_AudioSource.volume = m_Volume;
		// A missing clip does not play, so the next Update moves on to the next line.
		m_AudioSource.Play();
	}

	protected AudioClip LoadClip(string voPath)
	{
		AudioClip clip = Resources.Load<AudioClip>(VO_PATH + voPath);
		if (clip == null)
		{
			clip = Resources.Load<AudioClip>(voPath);
		}
		return clip;
	}

	protected void NotifyQueuedVOsEnded()
	{
		if (m_OnQueuedVOsEnded != null)
		{
			m_OnQueuedVOsEnded();
		}
	}
}
