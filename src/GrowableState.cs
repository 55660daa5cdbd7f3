using UnityEngine;

/// <summary>
/// Shared base class for any growable state (those where the entity starts as seed and needs to 
/// go through the sun and water stages until reaching tree stage).
/// </summary>
public class GrowableState : PlantState 
{
	#region Exposed Inspector Variables
	/// <summary>
	/// Holds the state id that follows this stage; when transitions are used, the transition state
	/// forwards to it.
	/// </summary>
	[TypeSafeEnumAttribute(typeof(eEntityStateId))]
	public string m_NextState = null;
	[SerializeField] protected Transform[] m_RootAnchors = null;
	[SerializeField] protected bool m_UseTransition = true;	
	[SerializeField] protected bool m_UseDirtMound = true;
	[SerializeField] protected float m_RootsMinWidth = 10.0f;
	[SerializeField] protected float m_RootsMaxWidth = 10.0f;
	#endregion

	#region Properties

	public bool UseDirtMound
	{
		get {return m_UseDirtMound; }
	}

	#endregion
	
	#region MonoBehaviour
	/// <summary>
	/// Overrided to set next state to transition or the m_NextState value
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		// With a transition, this stage always hands over to the transition state, and OnBegin
		// then tells it where to go next.
		if(m_UseTransition == true)
		{
			m_NextStateID = eEntityStateId.TRANSITION_STATE;
		}
		else
		{
			m_NextStateID = m_NextState;
		}
	}
	#endregion
	
	#region State
	/// <summary>
	/// Overrided to create the roots in the given m_RootAnchors positions
	/// </summary>
	public override void OnBegin()
	{
		base.OnBegin();
		// The shared transition state is pointed at this stage's successor on every begin, because
		// the transition state is reused between stages.
		m_CurrentContext.GetState(eEntityStateId.TRANSITION_STATE).NextStateID = m_NextState;
		// Roots are optional; when present they are rebuilt at this stage's anchors with a width
		// between the min and max values.
		if(null != ((PlantContext)m_CurrentContext).PlantEntity.Roots)
		{
			((PlantContext)m_CurrentContext).PlantEntity.Roots.CreateRoots(m_RootAnchors, m_RootsMinWidth, m_RootsMaxWidth);
		}
	}
	#endregion	
}
