using System.Collections.Generic;
using UnityEngine;
using WorldMap.Touch;

using Cloud = WorldMap.Touch.Cloud;

/// <summary>
/// Manager for clouds. Handles spawning
/// </summary>
public class CloudManager : Observer
{
	public List<Cloud> Clouds
	{
		get { return m_Clouds; }
	}
	/// <summary>
	/// The clouds in the scene.
	/// </summary>
	[SerializeField] protected List<Cloud> m_Clouds;
	protected List<Cloud> m_HiddenClouds;
	
	protected Timer m_CloudRespawnTimer;
	private const int MAX_LARGE_CLOUDS = 2;

	private Dictionary<Cloud.eCloudSize, int> m_CloudCount;
	/// <summary>
	/// Collections are built in the constructor so that they exist before Awake; the serialized
	/// cloud list may then replace m_Clouds.
	/// </summary>
	public CloudManager()
	{
		m_Clouds = new List<Cloud>();
		m_HiddenClouds = new List<Cloud>();
		m_CloudRespawnTimer = new Timer(1.5f);

		m_CloudCount = new Dictionary<Cloud.eCloudSize, int>()
		{
			{Cloud.eCloudSize.SMALL, 0 },
			{Cloud.eCloudSize.LARGE, 0 },
		};
	}
	
	protected virtual void Awake()
	{
		// register for cloud observer notification - will call OnNotify when user drags it away 
		for( int i=0; i<m_Clouds.Count; i++)
		{
			m_Clouds[i].RegisterObserver( this);
		}

		m_CloudRespawnTimer.m_OnDone += SpawnNewCloud;
	}

	protected virtual void Update()
	{
		if (m_CloudRespawnTimer != null)
		{
			m_CloudRespawnTimer.Update();
		}
	}

	/// <summary>
	/// make sure there's always a cloud to give water from
	/// </summary>
	public virtual void SetupClouds()
	{
		// add clouds
		for (int i = 0; i < m_Clouds.Count; i++)
		{
			this.SetupCloud(m_Clouds[i], GetCloudSize());
		}
	}

	/// <summary>
	/// Setups the cloud.
	/// </summary>
	/// <param name="cloud">Cloud.</param>
	/// <param name="cloudSize">Cloud size.</param>
	/// <param name="reset">If set to <c>true</c> reset.</param>
	private void SetupCloud(Cloud cloud, Cloud.eCloudSize cloudSize, bool reset = false)
	{
		cloud.Setup(cloudSize,reset);
		// This count limits how many large clouds exist at once, and OnNotify decrements it when a
		// cloud vanishes.
		m_CloudCount[cloudSize]++;
	}


	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify (subject, args);

		if (subject is Cloud)
		{
			Cloud cloud = subject as Cloud;
			// The Contains check keeps a cloud from being counted twice if it notifies more than
			// once.
			if (m_HiddenClouds.Contains(cloud) == false)
			{
				m_CloudCount[cloud.CloudSize]--;
				m_HiddenClouds.Add(cloud);
				cloud.gameObject.SetActive(false);
				m_CloudRespawnTimer.Start();
			}
		}
	}

	protected virtual void SpawnNewCloud()
	{
		if (m_HiddenClouds.Count == 0)
		{
			return;
		}
		int key = Random.Range(0,m_HiddenClouds.Count);
		SetupCloud(m_HiddenClouds[key], GetCloudSize(), true);
		m_HiddenClouds.RemoveAt(key);
		// The timer restarts after each respawn so that hidden clouds come back one at a time, 1.5
		// seconds apart.
		m_CloudRespawnTimer.Start();
	}

	private Cloud.eCloudSize GetCloudSize()
	{
		// Once two large clouds exist, only small clouds are spawned; below that, the size is
		// chosen with a 50/50 chance.
		if (m_CloudCount[Cloud.eCloudSize.LARGE] >= MAX_LARGE_CLOUDS)
			return Cloud.eCloudSize.SMALL;
		return Random.Range(0,2) == 0 ? Cloud.eCloudSize.SMALL : Cloud.eCloudSize.LARGE;
	}
}
