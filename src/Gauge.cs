/*
 * Drives a shader-based fill bar: the material's _PositionMin and _PositionMax values are world y
 * bounds. Awake pins the minimum to the bottom anchor and empties the bar.
 */
using UnityEngine;

public class Gauge : MonoBehaviour 
{
    [SerializeField]
    protected GameObject m_Container;

    [SerializeField]
    protected MeshRenderer m_Fill;

    [SerializeField]
    protected Transform m_BottomAnchor;

    [SerializeField]
    protected Transform m_TopAnchor;

    protected virtual void Awake()
    {
        m_Fill.material.SetFloat("_PositionMin", m_BottomAnchor.transform.position.y);
        SetRatio(0f);
    }

    /// <summary>
    /// Vector3.Lerp clamps the ratio to 0..1. For example, 0.5 with anchors at y 0 and 2 gives
    /// _PositionMax 1.
    /// </summary>
    public void SetRatio(float ratio)
    {
        Vector3 max = Vector3.Lerp(m_BottomAnchor.transform.position, m_TopAnchor.transform.position, ratio);
        m_Fill.material.SetFloat("_PositionMax", max.y);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
