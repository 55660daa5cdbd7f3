using UnityEngine;

/// <summary>
/// Small helpers shared by the UI classes: native popups, the camera that draws an object and
/// screen-point hit tests against colliders.
/// </summary>
public class Utils
{
	/// <summary>
	/// Shows the device's own alert box with one button. There is no native alert on this
	/// platform, so the popup is written to the log.
	/// </summary>
	public static void ShowNativePopup(string title, string message, string button)
	{
		Debug.Log("Native popup: [" + title + "] " + message + " (" + button + ")");
	}

	/// <summary>
	/// The camera that draws the given layer, the one drawn last when several do; Camera.main when
	/// none does.
	/// </summary>
	public static Camera GetCameraForLayer(int layer)
	{
		Camera result = null;
		int layerMask = 1 << layer;
		foreach (Camera camera in Camera.allCameras)
		{
			if ((camera.cullingMask & layerMask) != 0 && (result == null || camera.depth > result.depth))
			{
				result = camera;
			}
		}

		return result != null ? result : Camera.main;
	}

	/// <summary>
	/// True when the collider is under the screen point as seen by a camera that draws its layer
	/// (3D: the ray through the point hits it; 2D: the point lies in it).
	/// </summary>
	public static bool IsUnderScreenPoint(Component collider, Vector2 screenPosition)
	{
		if (collider == null || !collider.gameObject.activeInHierarchy)
		{
			return false;
		}

		int layerMask = 1 << collider.gameObject.layer;
		foreach (Camera camera in Camera.allCameras)
		{
			if ((camera.cullingMask & layerMask) == 0)
			{
				continue;
			}

			Collider collider3D = collider as Collider;
			if (collider3D != null)
			{
				RaycastHit hit;
				if (collider3D.enabled && collider3D.Raycast(camera.ScreenPointToRay(screenPosition), out hit, float.MaxValue))
				{
					return true;
				}
				continue;
			}

			Collider2D collider2D = collider as Collider2D;
			if (collider2D != null && collider2D.enabled && collider2D.OverlapPoint(camera.ScreenToWorldPoint(screenPosition)))
			{
				return true;
			}
		}

		return false;
	}
}
