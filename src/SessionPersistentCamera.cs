/*
 * Carries the world-map camera's position and zoom across scene loads in static fields. When a
 * camera instance is destroyed, it records its position and zoom as defaults. A later UpdateCamera
 * call moves the camera to the position and zoom stored for the current key if they were
 * registered, and otherwise to those defaults. It then clears all custom values. Callers set
 * CurrentKey and register values before calling UpdateCamera, and each move snaps the camera
 * context to the target.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Camera))]
public class SessionPersistentCamera : MonoBehaviour
{
	/// <summary>
	/// Static so the values outlive the instance; null until the first instance is destroyed.
	/// </summary>
	protected static Vector3? m_DefaultCameraPosition = null;
	protected static float? m_DefaultZoomRatio = null;

	protected static Dictionary<string, Vector3> m_CameraPositions = new Dictionary<string, Vector3>();
	protected static Dictionary<string, float> m_ZoomRatios = new Dictionary<string, float>();
	protected static string m_CurrentKey = string.Empty;

	/// <summary>
	/// Set by the most recent Awake; GetCurrentPosition and GetCurrentZoomLevel read the camera
	/// through it, so an instance must have woken first.
	/// </summary>
	protected static SessionPersistentCamera m_Instance = null;

	#region Accessors
	public static bool IsHandlingCamera
	{
		get
		{
			// True only after an instance's OnDestroy has recorded both defaults.
			return m_DefaultCameraPosition.HasValue && m_DefaultZoomRatio.HasValue;
		}
	}
	public static string CurrentKey { set { m_CurrentKey = value; } }
	#endregion

	#region SessionPersistentCamera_Custom
	protected void Awake()
	{
		m_Instance = this;
	}
	protected virtual void OnDestroy()
	{
		// This snapshot becomes the fallback that the next UpdateCamera restores.
		m_DefaultCameraPosition = GetCurrentPosition();
		m_DefaultZoomRatio = GetCurrentZoomLevel();
	}

	public virtual void UpdateCamera()
	{
		if (ShouldMoveCamera())
		{
			// there is a key and this key has a position set for it
			MoveCameraToPosition(m_CameraPositions[m_CurrentKey]);
		}
		else if (m_DefaultCameraPosition.HasValue)
		{
			// if camera or zoom has been altered by this instance then update the camera using the saved values
			MoveCameraToPosition(m_DefaultCameraPosition.Value);
		}

		// Zoom is chosen separately from position, so a key may supply only one of them while the
		// other falls back to its default.
		if (ShouldSetZoomLevel())
		{
            (WorldMap.Camera.CameraManager.Instance.Context as WorldMap.Camera.CameraContext).SetCameraZoomRatio( m_ZoomRatios[m_CurrentKey], true );
		}
		else if (m_DefaultZoomRatio.HasValue)
		{
            (WorldMap.Camera.CameraManager.Instance.Context as WorldMap.Camera.CameraContext).SetCameraZoomRatio(m_DefaultZoomRatio.Value, true);
		}

		// reset all custom values for the next scene
		m_CameraPositions.Clear();
		// Custom values apply to a single UpdateCamera call; the recorded defaults are kept.
		m_ZoomRatios.Clear();
		m_CurrentKey = string.Empty;
	}

	public static void SetCustomPosition(string key, Vector3 position)
	{
		// Adds or overwrites, so repeated calls for one key keep the last value.
		if (m_CameraPositions.ContainsKey(key))
		{
			m_CameraPositions[key] = position;
		}
		else
		{
			m_CameraPositions.Add(key, position);
		}
	}
	public static void SetCustomZoom(string key, float zoomRatio)
	{
		if (m_ZoomRatios.ContainsKey(key))
		{
			m_ZoomRatios[key] = zoomRatio;
		}
		else
		{
			m_ZoomRatios.Add(key, zoomRatio);
		}
	}
	public static void SetCustomValues(string key, Vector3 position, float zoomRatio)
	{
		SetCustomPosition(key, position);
		SetCustomZoom(key, zoomRatio);
	}

	public static Vector3 GetCurrentPosition()
	{
		// assumes z position is fine
		return m_Instance.transform.position;
	}
	public static float GetCurrentZoomLevel()
	{
        // Converts the camera's current orthographic size into the context's zoom ratio, the same
        // unit SetCameraZoomRatio takes.
        return (WorldMap.Camera.CameraManager.Instance.Context as WorldMap.Camera.CameraContext).OrthographicSizeToZoomRatio(m_Instance.GetComponent<Camera>().orthographicSize);
	}

	protected bool ShouldMoveCamera()
	{
		return !string.IsNullOrEmpty(m_CurrentKey) && m_CameraPositions.ContainsKey(m_CurrentKey);
	}
	protected bool ShouldSetZoomLevel()
	{
		return !string.IsNullOrEmpty(m_CurrentKey) && m_ZoomRatios.ContainsKey(m_CurrentKey);
	}
	protected void MoveCameraToPosition(Vector3? worldPosition)
	{
		if (worldPosition.HasValue)
		{
            WorldMap.Camera.CameraContext context = WorldMap.Camera.CameraManager.Instance.Context as WorldMap.Camera.CameraContext;
            // Keeps this camera's own z; only x and y come from the target.
            Vector3 lookAtPosition = new Vector3(worldPosition.Value.x, worldPosition.Value.y, transform.position.z);

			// The look-at position and the snap state's target are both set before switching into
			// the snap state, so the state has its destination when it is entered.
			context.m_WorldLookAtPosition = lookAtPosition;
			(context.GetState(WorldMap.Camera.eStateId.SNAPTOPOSITION_STATE) as WorldMap.Camera.SnapToPositionState).TargetPosition = lookAtPosition;
            context.SetCurrentState(WorldMap.Camera.eStateId.SNAPTOPOSITION_STATE);
		}
	}
	#endregion
}
