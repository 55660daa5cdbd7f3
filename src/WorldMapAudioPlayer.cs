using UnityEngine;

/// <summary>
/// Plays audio for the world map and adjusts the AudioLowPassFilter according to the orthographicSize, so it does not sound too close to the player when zoomed in and too far when zoomed out
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class WorldMapAudioPlayer : MonoBehaviour
{
    /// <summary>
    /// Zoom scaling factor used when fully zoomed out. Fully zoomed in it is 1, so volume and
    /// cutoff are damped by 25% only at the widest zoom.
    /// </summary>
    protected const float DEFAULT_DAMPERING_ZOOM_FILTER = 0.75f;
    protected const float MAX_LOWPASSFILTER = 22000;
    protected const float MIDDLE_PASSFILTER = 5000;
    protected const float MIN_LOWPASSFILTER = 10;
    [SerializeField]
    protected AudioClip m_StartSFX;
    [SerializeField]
    protected AudioSource m_AudioSource;
    // This mutliplies the range in which the player could be heard in the world map, so if it is 2, the player would be heard from double the distance. This is useful
    // For example for streams or the churinga locator.
    public float m_RangeMultiplier = 1f;
    [SerializeField]
    protected float m_DamperingZoomFilter = DEFAULT_DAMPERING_ZOOM_FILTER;
    [SerializeField]
    protected AudioLowPassFilter m_LowPassFilter;
    private bool m_WasPlaying;   // 'true' if this instance was playing when paused.

    protected virtual void Awake()
    {
        m_AudioSource = GetComponent<AudioSource>();
        if (m_LowPassFilter == null)
        {
            m_LowPassFilter = GetComponent<AudioLowPassFilter>();
        }
        // Values below 1 are raised to 1. This keeps the filter bands in order (zoomed-in size,
        // then 1.5x, then 2x) and the lerp spans positive.
        m_RangeMultiplier = Mathf.Clamp(m_RangeMultiplier, 1, float.MaxValue);
        // Requires AudioManager to exist by this Awake. OnDestroy undoes this registration.
        AudioManager.Instance.RegisterWorldMapAudioPlayer(this);

        // In case we want to attenuate the sound according to the distance/zoom, we need to avoid 3D blending
        if (m_AudioSource != null)
        {
            // A fully 2D source, so Unity's own 3D rolloff does not stack on the volume and cutoff
            // computed here.
            m_AudioSource.spatialBlend = 0f;
        }
    }

    // Update is being used so we can adjust the low pass filter based on the current ortographicSize when the camera is zooming
    protected virtual void Update()
    {
        // Recomputed every frame while playing, because the camera pans and zooms under a sound
        // that is already running.
        if (m_AudioSource != null && m_AudioSource.isPlaying)
        {
            var cameraPos = new Vector2(WorldMap.Camera.CameraManager.Instance.Camera.transform.position.x, WorldMap.Camera.CameraManager.Instance.Camera.transform.position.y);
            var sourcePos = new Vector2(transform.position.x, transform.position.y);
            float distance = Vector2.Distance(cameraPos, sourcePos);

            m_AudioSource.volume = GetVolumeFromDistance(distance);

            AdjustLowPassFilter(distance);
        }
    }

    protected virtual void OnDestroy()
    {
        // AudioManager may already be gone during scene teardown.
        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.UnregisterWorldMapAudioPlayer(this);
        }

        StopSFX();
    }

    public virtual void Pause()
    {
        if (m_AudioSource.isPlaying)
        {
            // Set here, and cleared by the next Resume.
            m_WasPlaying = true;
        }
        m_AudioSource.Pause();
    }

    public virtual void Resume()
    {
        // Stays silent while SFX are muted, even if the source was playing when paused.
        if (m_WasPlaying && !AudioManager.Instance.IsSFXMuted)
        {
            m_AudioSource.Play();
        }
        m_WasPlaying = false;
    }

    public virtual void PlaySFX(AudioClip audioClip)
    {
        PlaySFXAtWorldMapLocation(audioClip, transform.position);
    }

    public virtual void PlaySFX(string sfxName)
    {
        PlaySFXAtWorldMapLocation(sfxName, transform.position);
    }

    public virtual void PlaySFX()
    {
        if (m_StartSFX != null)
        {
            PlaySFXAtWorldMapLocation(m_StartSFX, transform.position);
        }
    }

    public virtual void StopSFX(bool completely = false)
    {
        m_AudioSource.Stop();
    }

    /// <summary>
    /// With the default zoomed-in size 384 and multiplier 1: up to 384 gives 22000 Hz, 384–576
    /// fades to 5000 Hz, 576–768 fades to 10 Hz, and beyond that it stays at 10 Hz. For example,
    /// distance 480 gives 13500 Hz, and fully zoomed out it drops to 13500 × 0.75 = 10125 Hz.
    /// </summary>
    protected virtual void AdjustLowPassFilter(float distance)
    {
        if (m_LowPassFilter != null)
        {
            // The larger zoomed-out size maps to the damping value and the zoomed-in size maps to
            // 1.
            float referenceZoomMinFrequency = ((WorldMap.Camera.CameraContext)WorldMap.Camera.CameraManager.Instance.Context).ZoomedOutOrthographicSize;
            float referenceZoomMaxFrequency = ((WorldMap.Camera.CameraContext)WorldMap.Camera.CameraManager.Instance.Context).ZoomedInOrthographicSize;
            
            // If the object is close to the camera
            float frequency = MAX_LOWPASSFILTER;
            if (distance <= referenceZoomMaxFrequency)
            {
                frequency = MAX_LOWPASSFILTER;
            }
            else if(distance >= referenceZoomMaxFrequency && distance <= (referenceZoomMaxFrequency * 1.5f) * m_RangeMultiplier)
            {
                frequency = Mathf.Lerp(MAX_LOWPASSFILTER, MIDDLE_PASSFILTER, (distance - referenceZoomMaxFrequency) / ((referenceZoomMaxFrequency * 1.5f) * m_RangeMultiplier - referenceZoomMaxFrequency));
            }
            else if (distance >= (referenceZoomMaxFrequency * 1.5f) * m_RangeMultiplier && distance <= (referenceZoomMaxFrequency * 2) * m_RangeMultiplier)
            {
                frequency = Mathf.Lerp(MIDDLE_PASSFILTER, MIN_LOWPASSFILTER, (distance - (referenceZoomMaxFrequency * 1.5f) * m_RangeMultiplier) / ((referenceZoomMaxFrequency * 0.5f) * m_RangeMultiplier));
            }
            // If the object is far away from the camera
            else
            {
                frequency = MIN_LOWPASSFILTER;
            }

            // Normalize a zoom factor. It goes from the dampering value to 1
            float zoomFactor = m_DamperingZoomFilter + Mathf.InverseLerp(referenceZoomMinFrequency, referenceZoomMaxFrequency, WorldMap.Camera.CameraManager.Instance.Camera.orthographicSize) * (1f - m_DamperingZoomFilter);
            // Move the frequency up or down depending on the zoom factor
            frequency *= zoomFactor;

            // Clamp the value so it doesn't go over/under min/max values
            m_LowPassFilter.cutoffFrequency = Mathf.Clamp(frequency, MIN_LOWPASSFILTER, MAX_LOWPASSFILTER);
        }
    }

    /// <summary>
    /// Full volume up to the zoomed-in size × multiplier, falling linearly to 0 at twice that. With
    /// 384 and multiplier 1, distance 576 gives 0.5, and fully zoomed out 0.375.
    /// </summary>
    protected virtual float GetVolumeFromDistance(float distance)
    {
        // We check the volume depending on the distance ONLY after the pass through audio filter
        float zoomedOutSize = ((WorldMap.Camera.CameraContext)WorldMap.Camera.CameraManager.Instance.Context).ZoomedOutOrthographicSize;
        float zoomedInSize = ((WorldMap.Camera.CameraContext)WorldMap.Camera.CameraManager.Instance.Context).ZoomedInOrthographicSize; //384
        // Do a normalized lerp of the distance before we change the volume of the audio player
        float volume = Mathf.InverseLerp(zoomedInSize * 2.0f * m_RangeMultiplier, zoomedInSize * m_RangeMultiplier, distance);
        // Normalize the zoom
        float zoomFactor = m_DamperingZoomFilter + Mathf.InverseLerp(zoomedOutSize, zoomedInSize, WorldMap.Camera.CameraManager.Instance.Camera.orthographicSize) * (1f - m_DamperingZoomFilter);
        // Damp the value of the distance inverselerp
        return volume * zoomFactor;
    }

    protected virtual void PlaySFXAtWorldMapLocation(string path, Vector3 location)
    {
        // Looks under Audio/SFX/ first, then takes the path as given. If neither holds a clip,
        // null is passed on.
        var clip = Resources.Load("Audio/SFX/" + path) as AudioClip;
        if (clip == null)
        {
            clip = Resources.Load(path) as AudioClip;
        }
        PlaySFXAtWorldMapLocation(clip, location);
    }

    protected virtual void PlaySFXAtWorldMapLocation(AudioClip audioClip, Vector3 location)
    {
        float distance = RetrieveDistance(location);
        float volume = GetVolumeFromDistance(distance);

        // Volume and cutoff are set before Play so the first frame is already attenuated. After
        // that, Update recomputes them from this object's own position.
        m_AudioSource.clip = audioClip;
        m_AudioSource.volume = volume;
        AdjustLowPassFilter(distance);
        // When muted, the clip is still assigned but not played.
        if (AudioManager.Instance.IsSFXMuted == false)
        {
            m_AudioSource.Play();
        }
    }

    /// <summary>
    /// Distance in the XY plane only, so the camera's depth offset does not count.
    /// </summary>
    protected virtual float RetrieveDistance(Vector3 position)
    {
        var cameraPos = new Vector2(WorldMap.Camera.CameraManager.Instance.Camera.transform.position.x, WorldMap.Camera.CameraManager.Instance.Camera.transform.position.y);
        var sourcePos = new Vector2(position.x, position.y);
        return Vector2.Distance(cameraPos, sourcePos);
    }
}
