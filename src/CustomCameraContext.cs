using UnityEngine;
using System.Collections;
using WorldMap.Camera;
using WorldMap.Input;
using WorldMap.Grid;

/// <summary>
/// Camera context controlling all camera positioning for the map
/// </summary>
public class CustomCameraContext : CameraContext
{
	private const float ZOOM_TIME				= 1.0f;
	private const float MAX_LOOK_TIME			= 0.7f;		// if move from far side of the middle grid item, to adjacent grid item
	private const float MAX_LOOK_DISTANCE		= 512.0f;
	private const float ZOOM_PADDING			= 150.0f;
	private const float ROW_SIZE				= 128.0f;

	public System.Action m_OnLateUpdate;
	[SerializeField]
	protected System.Collections.Generic.List<ParallaxLayer> m_ParallaxLayers;
	[SerializeField]
	protected System.Collections.Generic.List<WorldMapRepositioner> m_ItemsToReposition;
	private float m_CameraHeight;
	private float m_TargetOrthographicSize = TARGET_ORTHOGRAPHIC_SIZE;

	public static CustomCameraContext Instance
	{
		get { return (CustomCameraContext)CameraManager.Instance.Context; }
	}

	public float CurrentZoomLevel
	{
		get {
			return GetZoomLevel( CameraManager.Instance.Camera.orthographicSize );
		}
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();

		m_ParallaxLayers.ForEach( (ParallaxLayer x) => { x.UpdateLayer(); } );

		if (m_OnLateUpdate != null)
		{
			m_OnLateUpdate();
		}
	}


	public float GetZoomLevel( float orthographicSize )
	{
		// Returns 0 at the base size and 1 at the zoomed-out size; it divides by zero if the two
		// sizes are equal.
		return Mathf.Abs( m_OrthographicSize - orthographicSize ) / Mathf.Abs( m_OrthographicSize - m_ZoomedOutOrthographicSize );
	}

	public void Initialize()
	{
		SetCameraSize();

		m_CameraHeight = 0.0f;

		// ipad and larger has native resolution of width and height 2048x1536, use vertical zoom out to achieve native resolution of iphone4 vertically
		// iphone 4>= use horizontal zoom out to achieve native resolution of iphone4 horizontally
		if ( !GenericFunctions.IsTablet() )
		{
			// On phones this lowers the camera so its top edge sits one row below the top of the
			// iPad-height map. With the map height at 1536 that works out as -(768 - 128) +
			// orthographic size.
			m_CameraHeight = -((GameConstants.IPAD_RESOLUTION.y * 0.5f) - ROW_SIZE) + m_OrthographicSize;
		}

		// this needs to happen after the camera size is set
		ClampCamera();

		foreach( var i in m_ItemsToReposition ) 
		{ 
			i.Refresh();
		}
	}

	public void MoveTo( Vector3 position, float lookTime, string iTweenCallback )
	{		
		// The tween drives m_WorldLookAtPosition through the Vector3 overload of OniTweenValueTo.
		Hashtable args = iTween.Hash( "from", m_WorldLookAtPosition, "to", position, "time", lookTime, "easetype", iTween.EaseType.easeOutQuad
										, "onupdatetarget", this.gameObject, "onupdate", "OniTweenValueTo", "oncompletetarget", this.gameObject );
		// Only an explicit callback name is passed to oncomplete. An empty name means no
		// completion message is sent.
		if ( !string.IsNullOrEmpty( iTweenCallback ) ) {
			args.Add( "oncomplete", iTweenCallback );
		}

		iTween.ValueTo( this.gameObject, args );
	}

	/// <summary>
	/// The default of 738 is the zoomed-out size, which is also used as zoom level 2.
	/// </summary>
	public void ZoomTo( Vector3 position, ZoomDoneDelegate callback, float zoomOutOrthographicSize = TARGET_ORTHOGRAPHIC_SIZE_ZOOMED_OUT )	// zoom in level 2
	{
		Vector3 direction = m_WorldLookAtPosition - position;
		direction.z = 0;
		// lookTime is computed here but never used; the move always takes ZOOM_TIME.
		float speedRatio = Mathf.Clamp( direction.magnitude / MAX_LOOK_DISTANCE, 0.0f, 1.0f );
		float lookTime = MAX_LOOK_TIME * speedRatio;

		m_ZoomedOutOrthographicSize = zoomOutOrthographicSize;
		MoveTo( position, ZOOM_TIME, string.Empty );
		DoZoom( 1.0f, ZOOM_TIME );


		// The callback is stored after the tweens start. OnZoomComplete fires it when the zoom
		// ratio went up, or was already fully zoomed in.
		m_OnZoomInDone = callback;
	}

	public void ZoomOut( bool immediate = false )
	{
		float halfHeight = WorldMap.WorldMapManager.Instance.WorldMapSize.height * 0.5f;
		float halfWidth = WorldMap.WorldMapManager.Instance.WorldMapSize.width * 0.5f;
		UnityEngine.Camera camera = CameraManager.Instance.Camera;
		// The target is clamped at the base orthographic size, so the camera ends up inside the
		// fully zoomed-out bounds.
		Vector3 targetPosition = GetClampPos( halfWidth, halfHeight, m_OrthographicSize, camera.aspect, camera.transform.position );
		MoveTo( targetPosition, immediate ? 0.0f : ZOOM_TIME, string.Empty );
		DoZoom( 0.0f, immediate ? 0.0f : ZOOM_TIME );
	}


	protected void DoZoom( float zoomRatio, float zoomTime )
	{
		float currentZoomRatio = m_ZoomRatio;
		m_ZoomRatio = Mathf.Clamp( zoomRatio, 0.0f, 1.0f );

		// A zoom to ratio 1 counts as zooming in even when the ratio was 1 already; any other
		// unchanged ratio counts as zooming out.
		bool zoomIn = m_ZoomRatio > currentZoomRatio || m_ZoomRatio == 1.0f;
		float targetOrthographicSize = Mathf.Lerp( m_OrthographicSize, m_ZoomedOutOrthographicSize, m_ZoomRatio );

		// With a zero time the size is applied at once, and the completion runs synchronously.
		if ( zoomTime == 0.0f )
		{
			m_TargetOrthographicSize = targetOrthographicSize;
			CameraManager.Instance.Camera.orthographicSize = m_TargetOrthographicSize;
			OnZoomComplete( zoomIn );
		}
		else
		{
			// The tween runs over the ratio, not the size. The float OniTweenValueTo turns each
			// step into a target orthographic size.
			Hashtable zoomArgs = iTween.Hash("from", currentZoomRatio, "to", m_ZoomRatio, "time", zoomTime, "easetype", iTween.EaseType.easeOutQuad,
				"onupdate", "OniTweenValueTo", "onupdatetarget", this.gameObject,
				"oncomplete", "OnZoomComplete", "oncompletetarget", this.gameObject, "oncompleteparams", zoomIn);
			iTween.ValueTo( this.gameObject, zoomArgs );
		}
	}
		
	protected void OniTweenValueTo(Vector3 lookAtPosition)
	{
		m_WorldLookAtPosition = lookAtPosition;
	}

	protected void OnLookAtComplete()
	{
		DoZoom( 1.0f, ZOOM_TIME );
	}

	protected void OniTweenValueTo( float zoomValue ) 
	{
		// Example: zoomValue 0.5 gives the midpoint between the base size and the zoomed-out size.
		m_TargetOrthographicSize = Mathf.Lerp( m_OrthographicSize, m_ZoomedOutOrthographicSize, zoomValue );
	}

	protected void OnZoomComplete( bool zoomIn )
	{
		if ( zoomIn ) {
			if ( m_OnZoomInDone != null )
			{
				m_OnZoomInDone();
				m_OnZoomInDone = null;
			}
		} else {
			if ( m_OnZoomOutDone != null )
			{
				m_OnZoomOutDone();
				m_OnZoomOutDone = null;
			}
		}
	}

	override protected void ZoomCamera()
	{
		// Only the value set by the tween or by DoZoom reaches the camera. The base class zoom is
		// replaced.
		CameraManager.Instance.Camera.orthographicSize = m_TargetOrthographicSize;
	}

	override protected void DoZoomCallbacks()
	{
	}

	public override void SetCameraZoomRatio( float zoomRatio, bool activateDelegate = true )
	{
		// As in ZoomCamera, only DoZoom sets the garden camera's zoom ratio.
	}


	/// <summary>
	/// This is modified from CameraContext.ClampCamera()
	/// </summary>
	override protected void SetClampPosition( float width, float height )
	{
		UnityEngine.Camera camera = CameraManager.Instance.Camera;
		camera.transform.position = GetClampPos( width, height, camera.orthographicSize, camera.aspect, camera.transform.position );
	}

	protected Vector3 GetClampPos( float width, float height, float orthoSize, float aspect, Vector3 position )
	{
		// The more the camera is zoomed out, the further it may pan past the edges, up to 150
		// units at level 1.
		float zoomPad = ZOOM_PADDING * GetZoomLevel( orthoSize );
		float cameraHeight = orthoSize * 2.0f;
		float cameraWidth = cameraHeight * aspect;
		float halfCameraWidth = cameraWidth * 0.5f;
		float clampXMin = -(GameConstants.IPAD_RESOLUTION.x * 0.5f) + halfCameraWidth - zoomPad;
		// The right limit grows by one iPad width for each garden extension.
		float clampXMax = (GardenManager.Instance.NumberGardenExtensions - 0.5f) * GameConstants.IPAD_RESOLUTION.x - halfCameraWidth + zoomPad;

		position.x = Mathf.Clamp( position.x, clampXMin, clampXMax );

		// At the base size the top limit equals m_CameraHeight. A larger size pulls the limit down
		// so the top edge stays fixed.
		float cameraMaxY = m_CameraHeight + m_OrthographicSize - orthoSize;
		float cameraMinY = m_CameraHeight - m_OrthographicSize + orthoSize - zoomPad;
		position.y = Mathf.Clamp( position.y, cameraMinY, cameraMaxY );

		return position;
	}

	/// <summary>
	/// This is copied from CameraContext.SetCameraSize()
	/// </summary>
	private void SetCameraSize()
	{
		float aspect = (float)Screen.width / (float)Screen.height;
		// Sized so the visible width always equals the iPad width, whatever the screen aspect.
		m_OrthographicSize = GameConstants.IPAD_RESOLUTION.x * 0.5f / aspect;
		CameraManager.Instance.Camera.orthographicSize = m_OrthographicSize;
		m_TargetOrthographicSize = m_OrthographicSize;
	}
}
