/*
 * Keeps a registry of plants that can show a thought bubble, each with a world position, and
 * cycles a single visible bubble among those currently inside the camera. A timer drives the
 * cycle: when it finishes, the shown bubble is hidden and another on-screen plant is picked at
 * random, avoiding an immediate repeat when more than one is on screen. Plants interrupt the cycle
 * through the force-show, force-hide and highlight methods, which restart or stop the timer.
 * Entries are matched by handler alone, so lookups and removals ignore the stored position.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rotates a thought bubble among the plants on screen, showing one at a time for
/// THOUGHT_BUBBLE_SHOW_TIMER seconds each.
/// </summary>
public class ThoughtBubbleManager : SingletonComponent<ThoughtBubbleManager>
{
	private const float THOUGHT_BUBBLE_SHOW_TIMER = 3.0f;

	private Timer m_ThoughtBubbleShowTimer;

	/// <summary>
	/// A struct, so its default value has a null m_Entity, which the code treats as no bubble
	/// shown.
	/// </summary>
	private sEntity m_CurrentPlantThoughtBubbleShown;

	private List<sEntity> m_PlantsWithThoughtBubble = new List<sEntity>();
	/// <summary>
	/// Rebuilt from the full registry by GenerateListPlantsWithThoughtBubbleInScreen; between
	/// rebuilds, adds only append plants that are inside the camera when added.
	/// </summary>
	private List<sEntity> m_PlantsWithThoughtBubbleInScreen = new List<sEntity>();

	protected override void Awake() 
	{
		base.Awake();
		
		m_ThoughtBubbleShowTimer = new Timer(THOUGHT_BUBBLE_SHOW_TIMER);
		m_ThoughtBubbleShowTimer.m_OnDone += OnThoughtBubbleShowTimerComplete;
		m_ThoughtBubbleShowTimer.IsHandlingPauseManager = true;
	}

	void Update ()
	{
		if(m_ThoughtBubbleShowTimer!=null)
		{
			m_ThoughtBubbleShowTimer.Update();
		}
	}

	protected override void OnDestroy() 
	{
		base.OnDestroy();

		if(m_ThoughtBubbleShowTimer!=null)
		{
			m_ThoughtBubbleShowTimer.m_OnDone -= OnThoughtBubbleShowTimerComplete;
		}
	}

	public void HideAndStopCurrentThoughtBubble(System.Action callback = null)
	{
		// Requires a bubble to be shown; with none, m_Entity is null and the call throws.
		m_CurrentPlantThoughtBubbleShown.m_Entity.HideThoughtBubble(callback);
		// Only the handler is cleared; the struct field is assigned in place, so the stored
		// position remains.
		m_CurrentPlantThoughtBubbleShown.m_Entity = null;
	}

	public void AddPlantEntityWithThoughtBubbleToList(IThoughtBubbleHandler plantEntity, Vector3 worldPosition)
	{
		sEntity seedEntity = new sEntity(plantEntity, worldPosition);

		// Equality ignores position, so adding a plant again keeps its first position and adds no
		// duplicate.
		if(!m_PlantsWithThoughtBubble.Contains(seedEntity))
		{
			m_PlantsWithThoughtBubble.Add(seedEntity);
		}

		if(!m_PlantsWithThoughtBubbleInScreen.Contains(seedEntity))
		{
			if(GenericFunctions.IsObjectWithinCamera(seedEntity.m_WorldPosition))
			{
				m_PlantsWithThoughtBubbleInScreen.Add(seedEntity);
			}
		}
	}

	public void RemovePlantEntityWithThoughtBubbleToList(IThoughtBubbleHandler plantEntity)
	{
		// The position is irrelevant because Equals compares handlers only.
		sEntity seedEntity = new sEntity(plantEntity, Vector3.zero);

		// Clears the current record without hiding that plant's bubble.
		if(m_CurrentPlantThoughtBubbleShown.m_Entity == plantEntity)
		{
			m_CurrentPlantThoughtBubbleShown.m_Entity = null;
		} 
		
		if(m_PlantsWithThoughtBubble.Contains(seedEntity))
		{
			m_PlantsWithThoughtBubble.Remove(seedEntity);
		}

		if(m_PlantsWithThoughtBubbleInScreen.Contains(seedEntity))
		{
			m_PlantsWithThoughtBubbleInScreen.Remove(seedEntity);
		}
	}

	public void OnPlantEntityForceHideThoughtBubble(IThoughtBubbleHandler entity, System.Action callback = null)
	{
		// The callback runs exactly once when given: through the hide when this plant's bubble is
		// shown, otherwise at once.
		if(m_CurrentPlantThoughtBubbleShown.m_Entity != null && m_CurrentPlantThoughtBubbleShown.m_Entity == entity)
		{
			HideAndStopCurrentThoughtBubble(callback);
		}
		else if(callback != null)
		{
			callback.Invoke();
		}

		m_ThoughtBubbleShowTimer.Restart();
	}

	public void OnPlantEntityForceShowThoughtBubble(IThoughtBubbleHandler entity)
	{
		// If another plant is shown it is hidden and this one shown; with none shown this one is
		// shown; if this plant is already shown nothing changes. The timer restarts in all three
		// cases.
		if(m_CurrentPlantThoughtBubbleShown.m_Entity != null && m_CurrentPlantThoughtBubbleShown.m_Entity != entity)
		{
			HideAndStopCurrentThoughtBubble();
			ShowThoughtBubble(entity);
		}
		else if(m_CurrentPlantThoughtBubbleShown.m_Entity == null)
		{
			ShowThoughtBubble(entity);
		}

		m_ThoughtBubbleShowTimer.Restart();
	}

	public void OnPlantEntityHighlighted(IThoughtBubbleHandler entity)
	{
		OnPlantEntityForceShowThoughtBubble(entity);
		// Stopping right after the force-show keeps the bubble up for as long as the plant is
		// highlighted; unhighlighting restarts the timer.
		m_ThoughtBubbleShowTimer.Stop();
	}

	public void OnPlantEntityUnhighlighted(IThoughtBubbleHandler entity)
	{
		m_ThoughtBubbleShowTimer.Restart();
	}

	public void ShowRandomPlantThoughtBubble()
	{
		GenerateListPlantsWithThoughtBubbleInScreen();

		sEntity tempEntity = new sEntity();

		// Removes the last Entity Shown To Avoid Repetition in games with only 2 plants
		if(m_PlantsWithThoughtBubbleInScreen.Count > 1)
		{
			// E.g. with A and B on screen and A shown, A is removed, B must be chosen, and A is
			// added back afterwards; with one plant on screen the same plant can be picked again.
			tempEntity = m_CurrentPlantThoughtBubbleShown;
			// The current record may carry a zero position from ShowThoughtBubble, but it still
			// matches the list entry because only handlers are compared.
			if(tempEntity.m_Entity!=null && m_PlantsWithThoughtBubbleInScreen.Contains(tempEntity))
			{
				m_PlantsWithThoughtBubbleInScreen.Remove(tempEntity);
			}
			else
			{
				// Off screen it was not removed, so it is not added back below.
				tempEntity = new sEntity();
			}
		}

		if(m_PlantsWithThoughtBubbleInScreen.Count > 0)
		{
			int randomPlantIndex = Random.Range(0, m_PlantsWithThoughtBubbleInScreen.Count);
			m_PlantsWithThoughtBubbleInScreen[randomPlantIndex].m_Entity.ShowThoughtBubble(false);
			// The list element is stored rather than a fresh record, so the current entry keeps
			// its real world position.
			m_CurrentPlantThoughtBubbleShown = m_PlantsWithThoughtBubbleInScreen[randomPlantIndex];
		
			// Add Last Entity Shown Back To the List
			if(tempEntity.m_Entity!=null)
			{
				m_PlantsWithThoughtBubbleInScreen.Add(tempEntity);
			}
		}

		// Started even when no plant is on screen, so the next expiry tries again.
		m_ThoughtBubbleShowTimer.Start();
	}

	private void GenerateListPlantsWithThoughtBubbleInScreen()
	{
		m_PlantsWithThoughtBubbleInScreen.Clear();

		foreach(sEntity entity in m_PlantsWithThoughtBubble)
		{
			if(entity.m_Entity != null)
			{
				if(GenericFunctions.IsObjectWithinCamera(entity.m_WorldPosition))
				{
					m_PlantsWithThoughtBubbleInScreen.Add(entity);
				}	
			}
			else
			{
				// Null entries are only reported and stay in the registry.
				Debug.LogWarning("Entity with though bubble in list if null");
			}
		}
	}

	private void OnThoughtBubbleShowTimerComplete()
	{
		// With more than one plant on screen, the shown bubble is hidden and a new pick follows
		// once the hide completes; with exactly one, it stays and the timer restarts; with none
		// shown, a pick happens now. The count comes from the last rebuild plus later adds.
		if(m_CurrentPlantThoughtBubbleShown.m_Entity != null && m_PlantsWithThoughtBubbleInScreen.Count > 1)
		{
			// Gives Priority to OnExlickClick plant thought over a random thought
			m_CurrentPlantThoughtBubbleShown.m_Entity.HideThoughtBubble(OnForcedThoughtBubbleHideComplete);
		}
		else if(m_CurrentPlantThoughtBubbleShown.m_Entity != null && m_PlantsWithThoughtBubbleInScreen.Count == 1)
		{
			m_ThoughtBubbleShowTimer.Restart();
		}
		else
		{
			ShowRandomPlantThoughtBubble();
		}
	}

	private void OnForcedThoughtBubbleHideComplete()
	{
		ShowRandomPlantThoughtBubble();
	}

	private void ShowThoughtBubble(IThoughtBubbleHandler entity)
	{
		// Only the handler is known here, so the position is zero.
		sEntity seedEntity = new sEntity(entity, Vector3.zero);
		m_CurrentPlantThoughtBubbleShown = seedEntity;
		m_CurrentPlantThoughtBubbleShown.m_Entity.ShowThoughtBubble(false);
	}

	private struct sEntity
	{
		public Vector3 m_WorldPosition;
		public IThoughtBubbleHandler m_Entity;

		public sEntity(IThoughtBubbleHandler entity, Vector3 worldPosition)
		{
			m_Entity = entity;
			m_WorldPosition = worldPosition;
		}

		// Please note that my guess is that SeedEntities are not thread safe from others
		// do not assume this to be valid inside of a multi thread behavior.
		public override bool Equals(System.Object obj)
		{
			if (!(obj is sEntity))
			{
				return false;
			}

			// Handlers are compared with !=, which compares interface references, so two records
			// are equal only when they hold the same object.
			if(((sEntity)obj).m_Entity != m_Entity)
			{
				return false;
			}
			return true;
		}
	}
}
