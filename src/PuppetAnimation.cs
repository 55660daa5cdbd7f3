/*
 * One directional view of a puppet: an Animation component and the angle ranges it covers.
 * DynamicEntityContext asks each puppet whether it covers an angle to pick the visible one. It
 * reads IsReversable to decide whether to mirror that puppet.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuppetAnimation : Subject
{
	[System.Serializable]
	public class AngleSegment
	{
		public float m_MinAngle = default(float);
		public float m_MaxAngle = default(float);

		public AngleSegment()
		{
			
		}

		public AngleSegment(float min, float max)
		{
			m_MinAngle = min;
			m_MaxAngle = max;

			// The segment is stored anyway; with min above max, no angle can match it.
			if(min > max)
			{
				Debug.LogWarning("Minimum angle should always be smaller than max angle");
			}
		}
	}

	//
	// Variables
	//
	private Animation m_Animation = default(Animation);

	//
	// Serialized Members
	//
	[SerializeField]
	protected bool m_IsReversable = true;
	[SerializeField]
	protected List<AngleSegment> m_Angles = new List<AngleSegment>();

	//
	// Properties
	//
	public List<AngleSegment> Angles
	{
		get { return m_Angles; }
	}

	public bool IsReversable
	{
		get { return m_IsReversable; }
	}

	public Animation Animation
	{
		get { return m_Animation; }
	}

	//
	// MonoBehavior Implementation
	//

	private void Awake ()
	{
		// Animation stays null until Awake has run.
		m_Animation = GetComponent<Animation>();
	}

	#region Suject Implementation

	public virtual bool IsAnimationGoodForAngle(float angle)
	{
		foreach(AngleSegment segment in m_Angles)
		{
			// The range is half-open: a segment from -45 to 45 accepts -45 but not 45, so
			// adjoining segments do not both match a shared boundary.
			if(angle >= segment.m_MinAngle && angle < segment.m_MaxAngle)
			{
				return true;
			}
		}

		return false;
	}
		
	#endregion

	#region Public Methods

	public virtual void AddNewAngle(float minAngle, float maxAngle)
	{
		m_Angles.Add(new AngleSegment(minAngle, maxAngle));
	}
		
	#endregion
}
