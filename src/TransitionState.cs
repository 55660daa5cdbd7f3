using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base class for transition states. Exposes a series of mappings for derived classes to specify animation and sounds to play, next state
/// to transition to, and resource ids to unload when transition starts (for performance concerns).
/// </summary>
public class TransitionState : PlantState  
{
	/// <summary>
	/// Animation event names: the first ends the transition, the second swaps in the next stage's
	/// assets partway through.
	/// </summary>
	private const string COMPLETE_EVENT_KEY = "Transition";
	private const string ASSETS_EVENT_KEY = "UpdateAssets";

	#region Exposed Inspector Variables

	[SerializeField] protected Animation m_Animation;
	#endregion

	#region Properties
	protected Dictionary<string, string> m_AnimationMap;
	protected Dictionary<string, string> m_SFXMap;
	protected Dictionary<string, float> m_SFXDelayMap;
	protected Dictionary<string, List<VOController.sVOInfo>> m_VOMap;
	#endregion

	#region Constructor
	public TransitionState()
	{
		// Keys are "from-to" state id pairs, built the same way as in GetAnimationName; a pair not
		// listed here has no animation.
		m_AnimationMap = new Dictionary<string, string>
		{
			{$"{eEntityStateId.SEED_STATE}-{eEntityStateId.BABY_STATE}", "GrowStep1"},
			{$"{eEntityStateId.NEED_WATER_STATE}-{eEntityStateId.NEED_SUN_DELAY_STATE}", "GrowStep2"},
			{$"{eEntityStateId.NEED_SUN_STATE}-{eEntityStateId.NEED_WATER_2_DELAY_STATE}", "GrowStep3"},
			{$"{eEntityStateId.NEED_WATER_2_STATE}-{eEntityStateId.HARVEST_STATE}", "GrowStep4"},
			{$"{eEntityStateId.FRUIT_HARVESTED_STATE}-{eEntityStateId.HARVEST_STATE}", "GrowStep4"}
		};

		// The sound, delay and voice maps are keyed by the state being left. A key added to the
		// sound map needs a delay entry too, or the lookup throws.
		m_SFXMap = new Dictionary<string, string>
		{
			{eEntityStateId.SEED_STATE, "SSCCG_IG_PlantGrows_1"},
			{eEntityStateId.NEED_WATER_STATE, "SSCCG_IG_PlantGrows_2"},
			{eEntityStateId.NEED_SUN_STATE, "SSCCG_IG_PlantGrows_3"},
			{eEntityStateId.NEED_WATER_2_STATE, "SSCCG_IG_PlantMaxGrowth"}
		};

		m_SFXDelayMap = new Dictionary<string, float>
		{
			{eEntityStateId.SEED_STATE, 0.0f},
			{eEntityStateId.NEED_WATER_STATE, 0.5f},
			{eEntityStateId.NEED_SUN_STATE, 0.5f},
			{eEntityStateId.NEED_WATER_2_STATE, 0.5f}
		};
		m_VOMap = new Dictionary<string, List<VOController.sVOInfo>> {
			{eEntityStateId.SEED_STATE, VOData.BABY_PLANT_ALL},
			{eEntityStateId.NEED_WATER_STATE, VOData.GROW_01_LIST},
			{eEntityStateId.NEED_SUN_STATE, VOData.GROW_02_LIST},
			{eEntityStateId.NEED_WATER_2_STATE, VOData.GROW_03_LIST}
		};
	}
	#endregion

	#region MonoBehaviour
	protected override void Awake()
	{
		base.Awake();
		// The Animation object must carry a GenericAnimationEvent, which delivers the event
		// strings to OnNotify.
		m_Animation.GetComponent<GenericAnimationEvent>().RegisterObserver(this);
	}
	#endregion
	
	#region State
	/// <summary>
	/// Triggers the transition.
	/// </summary>
	public override void OnBegin()
	{
		base.OnBegin();
		DoTransition();
	}


	/// <summary>
	/// Starts transition animation.
	/// </summary>
	public virtual void DoTransition()
	{
		string animationName = GetAnimationName(m_CurrentContext.PreviousStateId, m_NextStateID);
		if(!string.IsNullOrEmpty(animationName))
		{
			m_Animation.gameObject.SetActive(true);
			m_Animation.Play(animationName);

			if (m_SFXMap.ContainsKey (m_CurrentContext.PreviousStateId)) {
				AudioManager.Instance.PlaySFX (m_SFXMap [m_CurrentContext.PreviousStateId], false, m_SFXDelayMap [m_CurrentContext.PreviousStateId]);
			}
			if (m_VOMap.ContainsKey (m_CurrentContext.PreviousStateId)) {
				SingletonComponent<InactivityVOController>.Instance.PlayVO(m_VOMap [m_CurrentContext.PreviousStateId]);
			}

			if(((PlantContext)m_CurrentContext).IsBig == true)
			{
				// On a big plant, the local scale over the lossy scale is the inverse of the parents'
				// scaling, which it cancels, so the animation plays at world size 1 on every
				// transition; e.g. parents scaled by 2 give a local scale of 0.5.
				Vector3 transitionScale = new Vector3 (m_Animation.transform.localScale.x / m_Animation.transform.lossyScale.x, m_Animation.transform.localScale.y / m_Animation.transform.lossyScale.y, m_Animation.transform.localScale.z / m_Animation.transform.lossyScale.z);
				m_Animation.transform.localScale = transitionScale;
			}

		}
		else
		{
			// With no animation the asset swap and completion run at once, in the same order the
			// animation events would run them.
			UpdateAssets(m_NextStateID);
			OnTransitionComplete();
		}
	}
	
	/// <summary>
	/// Gets called when the transition animation is done.
	/// </summary>
	public virtual void OnTransitionComplete()
	{
		m_Animation.gameObject.SetActive(false);
		m_IsDone = true;
	}
	#endregion
	
	#region IEvtStateManagerListener
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify (subject, args);

		if (subject is GenericAnimationEvent && args is string) 
		{
			if((string)args == COMPLETE_EVENT_KEY) 
			{
				OnTransitionComplete();
			} 
			else if((string)args == ASSETS_EVENT_KEY) 
			{
				UpdateAssets(m_NextStateID);
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Exposed for derived classes to turn off all their assets.
	/// </summary>
	public virtual void TurnOffAllAssets()
	{
		
	}

	/// <summary>
	/// Called during transition so derived classes can release any resource not needed by the next state, 
	/// for performance speeches
	/// </summary>
	/// <param name="nextStateId">Next state identifier.</param>
	public virtual void UpdateAssets(string nextStateId)
	{

	}


	/// <summary>
	/// Gets the animation name for begin or end transitions.
	/// </summary>
	/// <returns>The animation name.</returns>
	/// <param name="stateFrom">previous state.</param>
	/// <param name="stateTo">next state.</param>
	protected virtual string GetAnimationName(string stateFrom, string stateTo)
	{
		string key = string.Format("{0}-{1}", stateFrom, stateTo);
		if (m_AnimationMap.ContainsKey (key)) {
			return m_AnimationMap [key];
		}
		return string.Empty;

	}

}
