/*
 * Runs the final payoff of planting. LoadPayoffObject is fired from an animation event; it puts
 * the payoff prefab under m_PayoffAnchor and must run before OnBegin, which uses it. OnBegin plays
 * the prefab's front and back animations, dresses the final treat from the context's combined seed
 * data, and starts the plant VOs, the praise VO and the jingle. UpdateState ticks a timer that
 * marks the state done once the longer animation ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class PayoffState : State 
{
	[TypeSafeEnum(typeof(ePlantingStateId))]
	public string m_CurrentState;

    private const string PAYOFF_JINGLE = "SSCCG_JINGLE_SeedMix";
    private const string PAYOFF_LOADER_KEY = "PlantingPayoff";

    [SerializeField]
	protected Transform m_PayoffAnchor;
    protected ResourceAssetLoader.Loader m_Loader;
	protected PlantingPayoff m_Payoff;
	protected Timer m_PayoffAnimationTimer;
    protected readonly Vector3 FINAL_SEED_SCALE = new Vector3(2f, 2f, 1f);

	protected virtual void Awake()
	{
		StateId = m_CurrentState;

        m_Loader = GetComponent<ResourceAssetLoader.Loader>();
	}

	public override void OnBegin ()
	{
		base.OnBegin ();
		
		m_Payoff.AnimationFront.Play();
		m_Payoff.AnimationBack.Play();
		
		// The timer runs for the longer clip so neither animation is cut short; for example, a 1.5
		// s front clip and a 2 s back clip give 2 s.
		m_PayoffAnimationTimer = new Timer(Mathf.Max(m_Payoff.AnimationBack.clip.length, m_Payoff.AnimationFront.clip.length));
		m_PayoffAnimationTimer.m_OnDone = OnPayoffAnimationComplete;
		m_PayoffAnimationTimer.Start();
		
		GenericFunctions.ChangeLayersRecursively(m_Payoff.FinalTreat.gameObject, "GUI");
		m_Payoff.FinalTreat.Setup((m_CurrentContext as PlantingContext).FinalSeedData);
		m_Payoff.FinalTreat.transform.localScale = FINAL_SEED_SCALE;

        List<VOController.sVOInfo> voToUse = VOData.GetPlantVOs((m_CurrentContext as PlantingContext).FinalSeedData);
        voToUse.ForEach(delegate(VOController.sVOInfo vo)
            {
                VOController.Instance.PlayVO(vo);
            });

        // Play praise VO
        InactivityVOController.Instance.PlayVO(VOData.HOLE_FINISH_PLANTING_PRAISE_01);

        // Play jingle
        AudioManager.Instance.PlayJingle(PAYOFF_JINGLE);
	}

    public override void UpdateState()
    {
        base.UpdateState();
        // Relies on OnBegin having created the timer; the timer's m_OnDone callback sets m_IsDone.
        m_PayoffAnimationTimer.Update ();
    }

    // This method is called from the timed event in the payoff_pass animation.
    public void LoadPayoffObject()
    {
        // Load payoff object
        GameObject payoffObject = m_Loader.LoadAndAssignAssetAsChildren(PAYOFF_LOADER_KEY, m_PayoffAnchor, true, false, false);
        m_Payoff = payoffObject.GetComponent<PlantingPayoff>();
    }

	protected void OnPayoffAnimationComplete()
	{
		m_IsDone = true;
	}
}
