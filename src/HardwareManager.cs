using UnityEngine;

/// <summary>
/// Facts about the device the game runs on, from the engine's Screen and SystemInfo.
/// </summary>
public class HardwareManager
{
	#region Constants
	/// <summary>
	/// Ratios up to 4:3 (rounded to two decimals) are tablet screens.
	/// </summary>
	private const float TABLET_MAX_SCREEN_RATIO = 1.33f;

	/// <summary>
	/// Model id prefixes of the slow devices of the supported range (512 MB or less):
	/// iPhone 4/4S, iPad 1/2/mini, iPod touch 4/5.
	/// </summary>
	private static readonly string[] LOW_END_DEVICE_MODELS = { "iPhone3,", "iPhone4,", "iPad1,", "iPad2,", "iPod4,", "iPod5," };
	#endregion

	#region Static
	private static HardwareManager m_Instance;

	/// <summary>
	/// Created on first use.
	/// </summary>
	public static HardwareManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new HardwareManager();
			}
			return m_Instance;
		}
	}
	#endregion

	#region Properties
	public DeviceType HardwareDeviceType
	{
		get { return SystemInfo.deviceType; }
	}

	/// <summary>
	/// Long side over short side of the screen, e.g. 1.33 on an iPad, 1.78 on a 16:9 phone.
	/// </summary>
	public float ScreenRatio
	{
		get
		{
			float width = Screen.width;
			float height = Screen.height;
			float shortSide = Mathf.Min(width, height);
			return shortSide > 0.0f ? Mathf.Max(width, height) / shortSide : 1.0f;
		}
	}
	#endregion

	#region Public Methods
	public bool IsTablet()
	{
		return Mathf.Round(ScreenRatio * 100.0f) / 100.0f <= TABLET_MAX_SCREEN_RATIO;
	}

	/// <summary>
	/// True on the slow devices, where costly effects are left out.
	/// </summary>
	public bool IsLowEndDevice()
	{
		string model = SystemInfo.deviceModel;
		if (string.IsNullOrEmpty(model))
		{
			return false;
		}
		foreach (string lowEndModel in LOW_END_DEVICE_MODELS)
		{
			if (model.StartsWith(lowEndModel))
			{
				return true;
			}
		}
		return false;
	}
	#endregion
}
