/*
 * Context for a plant entity. It caches the PlantEntity and, for small plants, keeps the
 * thought-bubble manager's list in step with state changes. On Start, a new small plant is given
 * an ID, its first state's assets and state, and is then saved. UpdateAssets forwards to the
 * transition state, falling back to the current state's ID. Each frame an optional debug text mesh
 * shows a readable name for the current state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WorldMap.Entities;

public class PlantContext : EntityContext
{
	#region Variables
	[SerializeField]
	protected TextMesh m_StateText;
	[SerializeField]
	protected bool m_IsBig;
	protected PlantEntity m_PlantEntity;
	/// <summary>
	/// Cleared by HarvestState.OnBegin after it has triggered popups.
	/// </summary>
	private bool m_PlantWateredTwice = false;

	private List<AlriLixAtlasData> m_CurrentAtlasDatas = new List<AlriLixAtlasData>();
	#endregion
	//------------------------------------------------------------------------

	#region Properties
	public PlantEntity PlantEntity
	{
		get { return m_PlantEntity; }
	}
	//------------------------------------------
	public bool IsBig
	{
		get { return m_IsBig; }
	}
	public List<AlriLixAtlasData> CurrentAtlasDatas
	{
		get
		{
			return m_CurrentAtlasDatas;
		}
		set
		{
			m_CurrentAtlasDatas = value;
		}
	}
	public bool IsPlantWateredTwice
	{
		get
		{
			return m_PlantWateredTwice;
		}
		set
		{
			m_PlantWateredTwice = value;
		}
	}
	#endregion
	//------------------------------------------------------------------------

	#region MonoBehavior Functions
	protected override void Awake()
	{
		base.Awake();
		m_PlantEntity = GetComponent<PlantEntity>();
	}
	//------------------------------------------------------------------------
	protected override void
	Start()
	{
		base.Start();
		Init();
	}
	#endregion
	//------------------------------------------------------------------------

	#region State Functions
	public override void SetCurrentState( string stateId )
	{
		base.SetCurrentState(stateId);
		// Big plants never change the thought-bubble list. For small plants, a harvest state that
		// already has sprinkles is removed, any other gauge state is added at the plant's
		// position, and every other state is removed. The HarvestState test must come first
		// because HarvestState derives from GaugeState.
		if(!m_IsBig)
		{
			if(m_CurrentState is HarvestState && (m_CurrentState as HarvestState).m_HasSprinkles)
			{
				ThoughtBubbleManager.Instance.RemovePlantEntityWithThoughtBubbleToList( m_PlantEntity);
			}
			else if(m_CurrentState is GaugeState)
			{
				ThoughtBubbleManager.Instance.AddPlantEntityWithThoughtBubbleToList(m_PlantEntity, m_PlantEntity.transform.position);
			}
			else
			{
				ThoughtBubbleManager.Instance.RemovePlantEntityWithThoughtBubbleToList(m_PlantEntity);
			}
		}
	}
	// make sure you apply the right set of assets for the stateId passed in
	public void UpdateAssets( string stateId = null )
	{
		if ( string.IsNullOrEmpty( stateId ) == false )
			( GetState( eEntityStateId.TRANSITION_STATE ) as TransitionState).UpdateAssets( stateId );
		else
			( GetState( eEntityStateId.TRANSITION_STATE ) as TransitionState).UpdateAssets( m_CurrentState.StateId );
	}

	public void ForceInit()
	{
		Init();
	}

	public void ForceUpdate()
	{
		Update();
	}
	#endregion
	//------------------------------------------------------------------------

	#region Private Init
	protected virtual void Init()
	{
		// Only a small plant with no ID is set up here; an entity that already has an ID is left
		// as it is. Assets are updated before the state is set, and the entity is saved last so
		// the new ID is stored.
		if ( string.IsNullOrEmpty( m_Entity.EntityID ) == true && !m_IsBig )
		{
			m_Entity.EntityID = Guid.NewGuid().ToString();
			( GetState( eEntityStateId.TRANSITION_STATE ) as TransitionState).UpdateAssets( GetFirstStateId() );
			SetCurrentState( GetFirstStateId() );
			m_Entity.Save();
		}
	}

	protected virtual string GetFirstStateId()
	{
		// Subclasses can override this to start from a state other than the seed state.
		return eEntityStateId.SEED_STATE;
	}
	#endregion
	//------------------------------------------------------------------------

	#region Override Functions
	protected override void Update()
	{
		base.Update();
		// "NONE" covers frames before any state is set; GetStateName turns it and any unknown ID
		// into "Null".
		var machineStateId = m_CurrentState != null ? m_CurrentState.StateId : "NONE";
		if ( m_StateText != null )
		{
			m_StateText.text = GetStateName(machineStateId);
		}
	}

	private string GetStateName(string stateId)
	{
		if ( stateId == (string)eEntityStateId.BABY_STATE )
			return "Baby";
		if ( stateId == (string)eEntityStateId.HARVEST_STATE )
			return "Harvest";
		if ( stateId == (string)eEntityStateId.IDLE_STATE )
			return "Idle";
		if ( stateId == (string)eEntityStateId.NEED_SUN_STATE )
			return "NeedSun";
		if ( stateId == (string)eEntityStateId.NEED_WATER_STATE )
			return "NeedWater";
		if ( stateId == (string)eEntityStateId.RECYCLE_STATE )
			return "Recycle";
		if ( stateId == (string)eEntityStateId.SEED_STATE )
			return "Seed";
		if ( stateId == (string)eEntityStateId.TRANSITION_STATE )
			return "Transition";
		return "Null";
 	}
	#endregion
}
