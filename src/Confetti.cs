/*
 * Holds a confetti piece's motion: position velocity in units per second and z-spin in degrees per
 * second, applied by ConfettiMaker.
 */
using UnityEngine;

public class Confetti : MonoBehaviour
{
	private float m_RotationVelocity;
	private Vector3 m_PositionVelocity;
	public bool m_UseRotation = true;

	public float RotationVelocity
	{
		get { return m_RotationVelocity; }
		set { m_RotationVelocity = value; }
	}

	public Vector3 PositionVelocity
	{
		get { return m_PositionVelocity; }
		set { m_PositionVelocity = value; }
	}
}
