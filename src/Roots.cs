/*
 * Draws and animates roots under a plant while it is pulled. CreateRoots makes one three-point
 * LineRenderer per anchor: point 0 follows the renderer's own position each LateUpdate, point 1 is
 * the middle and point 2 is the loose end. StartRootsPulling pins the middle and end where the
 * roots are and records the collider's position. GetRatio then turns the collider's movement into
 * a stretch of the end and a widening of the tip. ReturnRoots fixes the ends, lets iTween pull
 * them back onto the root, and then hides the roots and runs the caller's callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Roots : MonoBehaviour
{
	// State types
	public enum eState
	{
		IDLE,
		UP_ROOTING,
		UP_ROOTED,
	}

	private const float UP_ROOT_SPEED = 2.5f;
	private const float END_POSITION_X_SCALE = 0.5f;
	private const float END_POSITION_Y_SCALE = 0.2f;
	private const float END_WIDTH_MIN_SCALE = 0.5f;
	private const float END_WIDTH_MAX_SCALE = 2.0f;
	private const float MAX_RATIO = 0.8f;
	public const string LOOPING_SFX_TAG = "RootsPull";

	[SerializeField]
	private LineRenderer m_Root;

	[SerializeField]
	protected AudioClip m_RootPullStartSFX;
	
	[SerializeField]
	protected AudioClip m_RootPullLoopSFX;
	
	[SerializeField]
	protected AudioClip m_RootPullEndSFX;

	[SerializeField]
	protected AudioClip m_SnapBackSFX;
	
	[SerializeField]
	protected AudioClip m_PulledOutSFX;

	private List<LineRenderer> m_Roots = new List<LineRenderer>();
	private List<Vector3> m_RootsMidPosition = new List<Vector3>();
	private List<Vector3> m_RootsEndPosition = new List<Vector3>();
	private List<float> m_RootsWidth = new List<float>();
	private eState m_CurrentState = eState.IDLE;
	private System.Action m_RootsReturnedCallback = null;

	private float m_MinWidth = 0;
	private float m_MaxWidth = 0;
	private Transform[] m_RootAnchors = null;
	private Vector3 m_InitialPosition;

	public eState CurrentState
	{
		set { m_CurrentState = value; }		
	}

	private void LateUpdate()
	{
        // While paused, the roots keep their last points.
        if (PauseManager.Instance.IsPaused) return;

        switch (m_CurrentState)
		{
		case eState.UP_ROOTING:
		case eState.UP_ROOTED:
			SetRootsStartPosition();
			break;
		}
	}

	public void CreateRoots(Transform[] rootAnchors, float minWidth, float maxWidth)
	{
		m_RootAnchors = rootAnchors;

		m_MinWidth = minWidth;
		m_MaxWidth = maxWidth;
		CreateRoots();

		if(m_CurrentState == eState.IDLE)
			HideRoots();
	}

	public void StartRootsPulling()
	{
		if(m_RootAnchors == null || m_RootAnchors.Length == 0)
			return;

		m_CurrentState = eState.UP_ROOTING;
		m_RootsMidPosition.Clear();
		m_RootsEndPosition.Clear();

		// The middle and end start on the root's own position, so each root begins with no visible
		// length.
		for(int i=0; i<m_RootAnchors.Length; i++)
		{
			m_Roots[i].enabled = true;
			Vector3 pos = m_Roots[i].transform.position;
			m_Roots[i].SetPosition(1, pos);
			m_Roots[i].SetPosition(2, pos);
			m_RootsMidPosition.Add(pos);
			m_RootsEndPosition.Add(pos);

			m_Roots[i].material.SetFloat("_PositionMax", 2000);
			m_Roots[i].material.SetFloat("_PositionMin", pos.y-10);
		}

		// Store initial collider position to calculate force intensity
		m_InitialPosition = GetComponent<BoxCollider2D>().offset;
		m_InitialPosition += transform.position;

		AudioManager.Instance.PlayLoopingSFX(LOOPING_SFX_TAG, m_RootPullStartSFX, m_RootPullLoopSFX, m_RootPullEndSFX);
	}

    /// <summary>
    /// Returns false and does nothing when there are no anchors. It relies on the mid and end lists
    /// that StartRootsPulling filled, one entry per anchor.
    /// </summary>
    public bool ReturnRoots(System.Action callback = null)
    {
        if (m_RootAnchors == null || m_RootAnchors.Length == 0)
            return false;

        m_CurrentState = eState.UP_ROOTED;
        m_RootsReturnedCallback = callback;

        float ratio = GetRatio();

        for (int i = 0; i < m_RootAnchors.Length; i++)
        {
            // The ends are fixed at the stretch reached so far, and the tween moves them on from
            // there.
            m_RootsEndPosition[i] = GetRootsEndPosition(i, ratio);
        }

        Hashtable table = new Hashtable();
        table.Add("from", 0);
        table.Add("to", 1);
        table.Add("speed", UP_ROOT_SPEED);
        table.Add("easetype", iTween.EaseType.easeInQuart);
        table.Add("onupdatetarget", gameObject);
        // iTween finds SetRootsEndPosition and OnRootsReturned by name on this GameObject, so
        // renaming either one stops the animation from updating or completing.
        table.Add("onupdate", "SetRootsEndPosition");
        table.Add("oncompletetarget", gameObject);
        table.Add("oncomplete", "OnRootsReturned");

        iTween.ValueTo(gameObject, table);

        AudioManager.Instance.StopLoopingSFX(LOOPING_SFX_TAG);
        AudioManager.Instance.PlaySFX(m_PulledOutSFX);

        return true;
    }

	public void HideRoots()
	{
		foreach(LineRenderer root in m_Roots)
			root.enabled = false;

		m_CurrentState = eState.IDLE;
	}

	public void PlayReleaseSFX()
	{
		AudioManager.Instance.StopLoopingSFX(LOOPING_SFX_TAG);
		AudioManager.Instance.PlaySFX(m_SnapBackSFX);
	}

	private void SetRootsStartPosition()
	{
		if(m_RootAnchors == null || m_RootAnchors.Length == 0)
			return;

		// Point 0 is refreshed in both pulling states, so the root stays attached to the plant as
		// it moves.
		foreach(LineRenderer root in m_Roots)
			root.SetPosition(0, root.transform.position);

		if(m_CurrentState == eState.UP_ROOTING)
		{
			float ratio = GetRatio();

			for(int i=0; i<m_RootAnchors.Length; i++)
			{
				// Example: the root sits 100 units above its start, so dist is (0, -100). At ratio
				// 0.5 the end lands 100 × 0.5 × 0.2 = 10 units below the middle; each axis is
				// clamped to ±20.
				m_Roots[i].SetPosition(2, GetRootsEndPosition(i, ratio));
				m_Roots[i].SetWidth(m_RootsWidth[i], GetRootsEndWidth(i, ratio));
			}
		}
	}

	private void SetRootsEndPosition(float ratio)
	{
		if(m_RootAnchors == null || m_RootAnchors.Length == 0)
			return;

		for(int i=0; i<m_RootAnchors.Length; i++)
		{
			// At ratio 0 the points stay where ReturnRoots fixed them. At 1 the middle reaches the
			// root's position and the end reaches the middle, so the line collapses onto point 0.
			Vector3 midPosition = Vector3.Lerp(m_RootsMidPosition[i], m_Roots[i].transform.position, ratio);
			m_Roots[i].SetPosition(1, midPosition);
			m_Roots[i].SetPosition(2, Vector3.Lerp(m_RootsEndPosition[i], midPosition, ratio));
		}
	}

	// Called by iTween
	private void OnRootsReturned()
	{
		HideRoots();

		if(m_RootsReturnedCallback != null)
		{
			m_RootsReturnedCallback();
			m_RootsReturnedCallback = null;
		}
	}

    private void CreateRoots()
	{
		if(m_Root != null)
		{
			m_RootsWidth.Clear();

			for(int i=0; i<m_RootAnchors.Length; i++)
			{
				// Renderers are made only when there are more anchors than before, and existing
				// ones are reused. Extra renderers left from a larger earlier call are kept.
				if(i >= m_Roots.Count)
				{
					LineRenderer root = Instantiate(m_Root);
					root.transform.parent = transform;
					root.SetVertexCount(3);
					m_Roots.Add(root);
				}

				// A new random width between the given limits is drawn for each root on every
				// call. It becomes the start width, and the tip width is scaled from it.
				float width = Random.Range(m_MinWidth, m_MaxWidth);
				m_RootsWidth.Add(width);
				m_Roots[i].SetWidth(width, width);

				m_Roots[i].transform.position = new Vector3(m_RootAnchors[i].position.x, m_RootAnchors[i].position.y, m_Roots[i].transform.position.z);
			}
		}
	}

	private float GetRatio()
	{
        Vector3 offset = GetComponent<BoxCollider2D>().offset;
        offset += transform.position;
        // Example: a collider 100 units from where it was at pull start gives a ratio of 0.5. The
        // value is not capped here.
        return Vector3.Distance(m_InitialPosition, offset) / 200.0f;
	}

	private Vector3 GetRootsEndPosition(int index, float ratio)
	{
		if(m_RootAnchors == null || m_RootAnchors.Length == 0 || 
			index >= m_RootAnchors.Length || 
			index >= m_RootsMidPosition.Count ||
			index >= m_RootsEndPosition.Count)
			return m_InitialPosition;

		Vector3 dist = m_RootsMidPosition[index]  - m_Roots[index].transform.position;
		float x = Mathf.Clamp(dist.x * ratio * END_POSITION_X_SCALE, -20, 20);
		float y = Mathf.Clamp(dist.y * ratio * END_POSITION_Y_SCALE, -20, 20);

		return m_RootsMidPosition[index] + new Vector3(x, y, 0);
	}

	private float GetRootsEndWidth(int index, float ratio)
	{
		if(m_RootAnchors == null || m_RootAnchors.Length == 0 || 
			index >= m_RootAnchors.Length || 
			index >= m_RootsWidth.Count)
			return Mathf.Lerp(m_MinWidth, m_MaxWidth, ratio);

		ratio = Mathf.Clamp01(ratio);

		// The tip grows from half the base width at ratio 0 to double at ratio 1 or more; at 0.5
		// it is 0.5 + 0.5 × 1.5 = 1.25 times the base.
		return m_RootsWidth[index] * (END_WIDTH_MIN_SCALE + ratio * (END_WIDTH_MAX_SCALE - END_WIDTH_MIN_SCALE));
	}
}
