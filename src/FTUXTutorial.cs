/*
 * State machine for one tutorial, holding its wish seed and optional reward. Resume and ShowUI
 * cast the current state to FTUXState and do nothing before a state is set.
 */
using UnityEngine;

public class FTUXTutorial : Context
{
	[SerializeField] protected string m_StartState;

	protected GameEnums.DecorativeItemType? m_Reward = null;
	protected SeedData m_WishSeedData = new SeedData();

	public SeedData WishSeedData
	{
		get { return m_WishSeedData; }
	}

	public GameEnums.DecorativeItemType? Reward
	{
		get { return m_Reward; }
	}

	/// <summary>
	/// Null starts the tutorial at its start state.
	/// </summary>
	public override void SetCurrentState(string stateId)
	{
		base.SetCurrentState(stateId ?? m_StartState);
	}

	public virtual void Resume()
	{
		if(null != m_CurrentState)
		{
			(m_CurrentState as FTUXState).Resume();
		}
	}

	public virtual void ShowUI()
	{
		if(null != m_CurrentState)
		{
			(m_CurrentState as FTUXState).ShowUI();
		}
	}
}
