using UnityEngine;

public class PhysicUpdateData
{
	public Vector3 velocity;
	public Vector3 deltaPosition;
	/// <summary>
	/// This is deltaPosition multiplied by MIVILIN_METER, which converts it to pixels.
	/// </summary>
	public Vector3 deltaPositionInMivilinMeter;

	public PhysicUpdateData()
	{
		velocity = Vector3.zero;
		deltaPosition = Vector3.zero;
		deltaPositionInMivilinMeter = Vector3.zero;	
	}

	/// <summary>
	/// Clears every field back to the values set by the constructor.
	/// </summary>
	public void Reset()
	{
		velocity = Vector3.zero;
		deltaPosition = Vector3.zero;
		deltaPositionInMivilinMeter = Vector3.zero;	
	}
}
