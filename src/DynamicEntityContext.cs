/*
 * Per-entity context for a dynamic entity's state machine. It holds the grid location, the closest
 * grid node, a touch collider and a set of directional puppet animations. Movement start and stop
 * arrive from DynamicEntity and are passed to the current DynamicEntityState. Direction changes
 * choose the visible puppet through SetOrientation. Clips are played on every puppet that has
 * them, so hidden facings stay in step with the visible one.
 */
using System.Collections.Generic;
using UnityEngine;
using WorldMap.Entities;
using WorldMap.Grid;

public class DynamicEntityContext : WorldMap.Entities.Context
{
	//
	// Delegates
	//
	public delegate void EntityStateCallback(DynamicEntityState currentState, DynamicEntityState nextState);

	//Variables
	protected Entity 	m_Entity = default(Entity);
	protected float 	m_CurrentAngle = default(float);
	protected string 	m_CurrentLocation = string.Empty;

	//Serialized Members
	[SerializeField]
	protected Collider2D 			m_TouchCollider 			= default(Collider2D);
	[SerializeField]
	protected PuppetAnimation 		m_CurrentPuppetAnimation 	= default(PuppetAnimation);
	[SerializeField]
	protected List<PuppetAnimation> m_PuppetAnimations;
	[SerializeField] 
	protected GridNode 				m_ClosestGridNode 		= default(GridNode);

	//Events
	public EntityStateCallback OnStateChanged;

	//Properties
	public List<PuppetAnimation> PuppetAnimations
	{
		get { return m_PuppetAnimations; }
	}

	public PuppetAnimation CurrentPuppetAnimation
	{
		get { return m_CurrentPuppetAnimation; }
		set { m_CurrentPuppetAnimation = value; }
	}

	public Entity Entity
	{
		get
		{
			// With nothing assigned, it takes the Entity on the same GameObject and caches it.
			if (m_Entity == null)
			{
				m_Entity = gameObject.GetComponent<Entity>();
			}

			return m_Entity;
		}
		set { m_Entity = value; }
	}

	public GridNode ClosestGridNode
	{
		get { return m_ClosestGridNode; }
		set { m_ClosestGridNode = value; }
	}

	public string CurrentLocation
	{
		get { return m_CurrentLocation; }

		set
		{
			// Grid work happens only on a change, and null or empty means no location. Going from
			// "A" to "B" removes A and then sets B; going from "A" to empty only removes A.
			if (m_CurrentLocation != value)
			{
				if (!string.IsNullOrEmpty(m_CurrentLocation))
				{
					GridManager.Instance.RemoveEntityLocation(m_Entity.EntityID, m_CurrentLocation);	
				}

				m_CurrentLocation = value;

				if (!string.IsNullOrEmpty(m_CurrentLocation))
				{
					GridManager.Instance.SetEntityLocation(m_Entity.EntityID, m_CurrentLocation);
				}
			}
		}
	}

	public virtual float CurrentAngle
	{ 
		get { return m_CurrentAngle; }
	}

	//Base Class Implementation
	public override void SetCurrentState (string stateId)
	{
		// Taken before the base call switches state, so listeners get both the outgoing and the
		// incoming state. Either is null when that state is not a DynamicEntityState.
		DynamicEntityState previousState = m_CurrentState as DynamicEntityState;

		base.SetCurrentState (stateId);

		DynamicEntityState currentState = m_CurrentState as DynamicEntityState;

		if(OnStateChanged != null)
		{
			OnStateChanged.Invoke(previousState, currentState);
		}
	}

	//Callback
	public virtual void OnStartMoving()
	{
		(m_CurrentState as DynamicEntityState).OnStartWalking();
	}

	public virtual void OnStopMoving()
	{
		(m_CurrentState as DynamicEntityState).OnStopWalking();
	}

	//Public methods
	public virtual void EnableTouches(bool enabled = true)
	{
		m_TouchCollider.enabled = enabled;
	}

	public virtual bool PlayAnimation(string animationName, bool forced = false)
	{
		// Returns false, playing nothing, when there is no current puppet, the puppet lacks the
		// clip, or the clip is already playing. Otherwise it returns true after queueing or
		// playing.
		if((m_CurrentPuppetAnimation != null) && m_CurrentPuppetAnimation.Animation[animationName] != null && (!m_CurrentPuppetAnimation.Animation.IsPlaying(animationName)))
		{
			// isPlaying is tested before prev is used as an index, so the empty result for no
			// playing clip is never looked up. Looping clips never cause queueing, and forced
			// skips the queue.
			string prev = GetCurrentPlayingAnimationClip(m_CurrentPuppetAnimation.Animation);

			//if state transition animation is playing we want to queue the transition instead of playing the animation directly
			if(m_CurrentPuppetAnimation.Animation.isPlaying && m_CurrentPuppetAnimation.Animation[prev].wrapMode != WrapMode.Loop && forced == false)
			{
				foreach(PuppetAnimation puppetAnimation in m_PuppetAnimations)
				{
					if(puppetAnimation.Animation.GetClip(animationName) != null)
					{
						puppetAnimation.Animation.PlayQueued(animationName);	
					}
				}
			}
			else //play animation right away
			{
				foreach(PuppetAnimation puppetAnimation in m_PuppetAnimations)
				{
					if(puppetAnimation.Animation.GetClip(animationName) != null)
					{
						puppetAnimation.Animation.Play(animationName);
					}
				}
			}

			return true;
		}

		return false;
	}

	public virtual float GetAnimationLength(string animationName)
	{
		// The length comes from the current puppet only; it is 0 when there is none or it lacks
		// the clip.
		if((m_CurrentPuppetAnimation != null) && m_CurrentPuppetAnimation.Animation[animationName] != null)
		{
			return m_CurrentPuppetAnimation.Animation[animationName].length;	
		}

		return 0f;
	}

	public virtual void OnDirectionChanged(WorldMap.Entities.Entity entity)
	{
		SetOrientation(entity.Direction);
	}

	public virtual void SetOrientation(float angle)
	{
		// Every puppet whose segments contain the angle is activated in turn, and the last match
		// becomes current. If none match, the current puppet and the angle stay as they were.
		foreach(PuppetAnimation puppetAnimation in m_PuppetAnimations)
		{
			if(puppetAnimation.IsAnimationGoodForAngle(angle))
			{
				m_CurrentAngle = angle;

				puppetAnimation.transform.Find("Root").gameObject.SetActive(true);
				puppetAnimation.Animation.enabled = true;

				m_CurrentPuppetAnimation = puppetAnimation;
			}
		}
			
		// Hides every puppet but the chosen one, including earlier matches from the first loop.
		foreach(PuppetAnimation puppetAnimation in m_PuppetAnimations)
		{
			if(puppetAnimation != m_CurrentPuppetAnimation)
			{
				puppetAnimation.transform.Find("Root").gameObject.SetActive(false);
				puppetAnimation.Animation.enabled = false;
			}
		}

		Vector3 scale = m_CurrentPuppetAnimation.transform.localScale;

		// Beyond 90 degrees either way, a reversable puppet is mirrored by a negative x scale on
		// its parent; otherwise x is made positive. For example, -120 mirrors and -60 does not.
		if(Mathf.Abs(angle) > 90.0f && m_CurrentPuppetAnimation.IsReversable)
		{		
			m_CurrentPuppetAnimation.transform.parent.localScale = new Vector3(-1 * Mathf.Abs(scale.x), scale.y, scale.z);
		}
		else
		{						
			m_CurrentPuppetAnimation.transform.parent.localScale = new Vector3(Mathf.Abs(scale.x), scale.y, scale.z);
		}
	}

	public void SetSpeed(string animationName, float speed)
	{
		foreach(PuppetAnimation puppetAnimation in m_PuppetAnimations)
		{
			// Every puppet must have a clip by this name.
			puppetAnimation.Animation[animationName].speed = speed;
		}
	}

	//Helpers
	protected string GetCurrentPlayingAnimationClip(Animation anim)
	{
		foreach (AnimationState state in anim)
		{
			if (anim.IsPlaying(state.name))
			{
				return state.name;
			}
		}

		return string.Empty;
	}
}
