using UnityEngine;

/// <summary>
/// A component with one shared instance of type T. The instance is set and initialized in Awake,
/// and cleared in OnDestroy; the last instance to wake becomes the shared one.
/// </summary>
public class SingletonComponent<T> : MonoBehaviour where T : SingletonComponent<T>
{
	private static T m_Instance;

	public static T Instance
	{
		get { return m_Instance; }
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	protected virtual void Awake()
	{
		m_Instance = (T)this;
		Initialize();
	}

	protected virtual void OnDestroy()
	{
		Clear();

		// A destroyed duplicate leaves the shared instance in place.
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	/// <summary>
	/// Sets the instance up; called from Awake.
	/// </summary>
	public virtual void Initialize()
	{
	}

	/// <summary>
	/// Releases what Initialize set up; called from OnDestroy.
	/// </summary>
	public virtual void Clear()
	{
	}
}
