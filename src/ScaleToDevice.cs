using UnityEngine;

/// <summary>
/// This class allows art assets to scale for different devices. For example, text that doesn't scale at all 
/// causes issues when looking at buttons on a screen with low resolution. Granted, artists may need to enhance 
/// iphone4s or just create assets at 150% for example, this should be a fast fix to most 2d screens.
/// </summary>

public class ScaleToDevice : MonoBehaviour 
{
	public DeviceType[] m_DeviceTypes;
	public float m_ScaleRatio = 1.0f;

	private void Awake()
	{
		// Only the first matching device type applies the ratio, so duplicate entries do not
		// multiply the scale.
		foreach(DeviceType deviceType in m_DeviceTypes)
		{
			if(HardwareManager.Instance.HardwareDeviceType == deviceType)
			{
				// The ratio multiplies the current scale, so running this twice would apply it
				// twice.
				base.transform.localScale *= m_ScaleRatio;
				break;
			}
		}
	}
}
