using UnityEngine;


/// <summary>
/// Class that supports the movement of a layer in the parallax system.
/// </summary>
public class ParallaxLayer : Initializer
{
	[SerializeField]
	protected Vector2 m_MovementScale;

	/// <summary>
	/// Immutable reference
	/// </summary>
	public Vector2 MovementScale
	{
		get{ return m_MovementScale;}
	}
		
	protected Vector3 m_LastCameraPosition;



	public override void Initialize ()
	{
		// The starting camera position has to be recorded first, or the first UpdateLayer would
		// apply the whole camera offset in one step.
		m_LastCameraPosition = WorldMap.Camera.CameraManager.Instance.Camera.transform.position;
		base.Initialize ();
	}

	public void UpdateLayer()
	{
		Vector3 cameraDelta = (WorldMap.Camera.CameraManager.Instance.Camera.transform.position - m_LastCameraPosition);
		// A scale of 1 keeps the layer fixed in the world, while 0 moves it with the camera. For
		// example, scale 0.25 and a camera step of 8 move the layer 6 and leave 2 of apparent
		// motion.
		Vector3 moveAmount = new Vector3(
			cameraDelta.x * (1 - m_MovementScale.x),
			cameraDelta.y * (1 - m_MovementScale.y),
		    0);

		this.transform.position += moveAmount;

		// This stores the camera position at the time of the update, so calling UpdateLayer twice
		// in one frame moves the layer only once.
		m_LastCameraPosition = WorldMap.Camera.CameraManager.Instance.Camera.transform.position;
	}
}
