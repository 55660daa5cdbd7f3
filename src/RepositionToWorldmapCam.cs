using UnityEngine;

/// <summary>
/// Allows a background gameobject to scale its position with cam bounds to create a full screen background.
/// This is required because the device probes for the worldmap only scale on a vertical axis, leaving sides 
/// cut off in certain aspect ratios.
/// </summary>
public class RepositionToWorldmapCam : Initializer 
{
    /// <summary>
    /// Used to seperate placeable images on the x and y axis to create a background when scaled.
    /// </summary>
    public enum eAxis
    {
        X_AND_Y,
        X_ONLY,
        Y_ONLY
    }

	public eAxis m_RepositionAxis = eAxis.X_AND_Y;

	/// <summary>
	/// When scaling the image, use absolute position instead of
	/// scaling position from the default image location. Scaling
	/// from the default image location is the default behaviour.
	/// </summary>
	public bool m_UseAbsolutePosition = false;

	/// <summary>
	/// Only used when not using absolute position. Adds or subtracts tweak
	/// amount to the start position on the axis before it is scaled.
	/// </summary>
	public float m_TweakOffset = 0;

    /// <summary>
    /// Default size of the worldmap image, used to calculate scale of the background.
    /// </summary>
    public Vector2 m_DefaultSize = new Vector2(1024, 768);

    private Vector3 m_StartPosition;

    private void Awake()
    {
        // The position is saved in Awake so that Initialize always scales from the authored spot,
        // not from a position it already moved.
        m_StartPosition = this.transform.localPosition;
    }

    private void Start()
    {
        // Start calls Initialize as well, so also calling it from a parent Initializer runs it
        // twice, which is harmless because both runs start from m_StartPosition.
        Initialize();
    }

    public override void Initialize()
    {
		Camera cam = WorldMap.Camera.CameraManager.Instance.Camera;
		// The orthographic size is half the view height, and the width follows from the aspect
		// ratio.
		float height = cam.orthographicSize * 2;
		float width = height * cam.aspect;

        Vector3 scaleDelta = Vector3.zero;
		if(m_UseAbsolutePosition)
		{
			if(m_RepositionAxis != eAxis.Y_ONLY) 
			{
				// Absolute mode pushes the item outward by half of the extra screen size, toward
				// whichever side it started on. For example, width 1200 against 1024 gives 88.
				scaleDelta.x = (width - m_DefaultSize.x) / 2;
				if(m_StartPosition.x < 0)
				{
					scaleDelta.x *= -1;
				}
			}

			if(m_RepositionAxis != eAxis.X_ONLY)
			{
				scaleDelta.y = (height - m_DefaultSize.y) / 2;
				if(m_StartPosition.y < 0)
				{
					scaleDelta.y *= -1;
				}
			}
		}
		else
		{
	        float xScale = width / m_DefaultSize.x;
	        float yScale = height / m_DefaultSize.y;

	        if (m_RepositionAxis != eAxis.Y_ONLY)
	        {
				// Relative mode scales the offset from the center. For example, x 400 with scale
				// 1.25 adds 100.
				scaleDelta.x = (m_StartPosition.x + m_TweakOffset) * (xScale - 1);
	        }

	        if (m_RepositionAxis != eAxis.X_ONLY)
	        {
				scaleDelta.y = (m_StartPosition.y + m_TweakOffset) * (yScale - 1);
	        }
		}

        this.transform.localPosition = m_StartPosition + scaleDelta;
		base.Initialize();
    }
}
