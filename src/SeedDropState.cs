/*
 * Flies a dragged seed into the planting hole. A subclass places m_SeedDropping at its start and
 * calls OnBegin, which records that point, reparents the seed under the dirt assets and starts
 * rotate and scale tweens. Each UpdateState moves the seed along a quadratic Bezier curve through
 * m_ControlPoint to m_EndAnchor. Near the end it applies the world-space mask, and on arrival it
 * settles the seed at m_FinalDepth. The state finishes only once the seed is in the hole and
 * OnVOFinished has also been called.
 */
using UnityEngine;
using System.Collections;

public class SeedDropState : State 
{
    private const float ROTATION_SPEED = 200f;
    private const float SCALE_SPEED = 5f;
    /// <summary>
    /// Fraction of the flight after which the seed is masked by the hole.
    /// </summary>
    protected const float RATIO_THRESHOLD_TO_SET_MASK = 0.95f;

    [TypeSafeEnum(typeof(ePlantingStateId))]
	public string m_CurrentState;
	[TypeSafeEnum(typeof(ePlantingStateId))]
	public string m_NextState;
	public Transform m_ControlPoint;
    public Transform m_EndAnchor;
	public GameObject m_DirtAssets;
	public Renderer m_Mask;

    [SerializeField]
	protected GameObject m_SeedDropping;
    protected PlantingContext m_PlantingContext;
    protected bool m_IsSeedInHole;
    protected bool m_HasVOFinished;
    [SerializeField]
    protected float m_FinalDepth;
    [SerializeField]
    protected AudioClip m_SeedDropSFX;

    private readonly Vector3 ROTATION_AMOUNT = new Vector3(0, 0, 3f);
    private readonly Vector3 FINAL_SCALE = new Vector3(.7f, .7f, 1f);
    protected readonly Vector3 CONTROL_POINT_OFFSET = new Vector3(50f, 0, 0);
    private float m_CurrentMoveRatio;
    private bool m_IsMaskSet;
    private Vector3 m_StartPosition;

    protected virtual void Awake()
	{
		StateId = m_CurrentState;
		NextStateID = m_NextState;
	}

	public override void OnBegin ()
	{
		base.OnBegin ();

        // Subclasses put the seed at its start position before calling this.
        m_StartPosition = m_SeedDropping.transform.position;

        // Reparenting happens after the start position is read; m_FinalDepth is later applied in
        // this parent's local space.
        m_SeedDropping.transform.parent = m_DirtAssets.transform;

        MoveSeedToHole();
	}

    public override void UpdateState()
    {
        base.UpdateState();
        SetSeedPosition();
    }

    protected virtual void MoveSeedToHole()
    {
        RotateTween();
        ScaleTween();
    }

    protected virtual void OnMoveToHoleComplete()
    {
        iTween.Stop(m_SeedDropping);
        
        m_SeedDropping.transform.position = new Vector3(m_SeedDropping.transform.position.x,
                                                        m_SeedDropping.transform.position.y,
                                                        m_EndAnchor.transform.position.z);
        OnSeedInHole();
    }

    protected virtual void OnSeedInHole()
    {
        m_IsSeedInHole = true;
        // Seed arrival and VO end may come in either order; each path calls OnStateDone, which
        // finishes the state only when both flags are set.
        OnStateDone();
    }

    protected virtual void OnVOFinished()
    {
        m_HasVOFinished = true;
        OnStateDone();
    }

    protected virtual void OnStateDone()
    {
        // Runs on either event, so the seed is set to the final depth even while the state waits
        // for the other event.
        Vector3 pos = m_SeedDropping.transform.localPosition;
        pos.z = m_FinalDepth;

        m_SeedDropping.transform.localPosition = pos;
        if (m_IsSeedInHole && m_HasVOFinished)
            m_IsDone = true;
    }
    
    protected virtual void RotateTween()
    {
        Hashtable args = new Hashtable();
        args.Add("amount", ROTATION_AMOUNT);
        args.Add("speed", ROTATION_SPEED);
        args.Add("space", "world");
        args.Add("easetype", iTween.EaseType.easeInQuad);

        iTween.RotateBy(m_SeedDropping, args);
    }

    protected virtual void ScaleTween()
    {
        Hashtable args = iTween.Hash("scale", FINAL_SCALE, "speed", SCALE_SPEED, "easetype", iTween.EaseType.easeInQuad);
        iTween.ScaleTo(m_SeedDropping, args);
    }

    private void SetSeedPosition()
    {
        m_SeedDropping.transform.position = CalculateBezierPoint(m_CurrentMoveRatio, 
                                                                m_StartPosition, 
                                                                m_EndAnchor.transform.position, 
                                                                m_ControlPoint.position);

        // Update move ratio, limit to frame dependent amounts (i.e. incrementing by delta time)
        m_CurrentMoveRatio += Time.deltaTime;
        // The ratio grows by frame time, so the flight takes about one second whatever the
        // distance.
        m_CurrentMoveRatio = Mathf.Clamp01(m_CurrentMoveRatio);

        if(m_CurrentMoveRatio == 1)
        {
            // Once the ratio reaches 1 it stays there, so every later update repeats this
            // completion path.
            OnMoveToHoleComplete();
        }
        else if(m_IsMaskSet == false && m_CurrentMoveRatio >= RATIO_THRESHOLD_TO_SET_MASK)
        {
            // The mask is set once; a frame that jumps from below 0.95 straight to 1 takes the
            // completion branch instead and skips it.
            SetWorldSpaceMask();
        }
    }

    private Vector3 CalculateBezierPoint(float ratio, Vector3 startPosition, Vector3 endPosition, Vector3 controlPoint)
    {
        float n = 1 - ratio;

        float a = (n * n);

        Vector3 v = a * startPosition;
        // Quadratic Bezier: at ratio 0.5 the point is 0.25 start + 0.5 control + 0.25 end.
        v += 2 * n * (ratio) * controlPoint;
        v += (ratio) * (ratio) * endPosition;

        return v;
    }

    private void SetWorldSpaceMask()
    {
        m_IsMaskSet = true;

        WorldSpaceMask worldSpaceMask = m_SeedDropping.GetComponent<WorldSpaceMask>();
        worldSpaceMask.SetMask(m_Mask.transform, m_Mask.material.mainTexture as Texture2D);
    }
}
