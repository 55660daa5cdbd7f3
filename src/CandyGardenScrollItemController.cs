/*
 * Picks a fixed padding for the tray's scroll list from the screen aspect ratio before the base
 * setup runs. After that it plays a cycling tick sound each frame the first item container has
 * moved more than a set distance since the last tick. The reference position starts unset and is
 * taken on the first frame that has containers.
 */
using UnityEngine;

public class CandyGardenScrollItemController : DraggableScrollItemController
{
    protected const float TICK_SFX_DISTANCE = 100.0f;

    protected Vector3? m_PrevItemContainerPosition = null;
    protected int m_CurrentTickSFXIndex;

    [SerializeField]
    private float m_Padding_16_9;
    [SerializeField]
    private float m_Padding_3_2;
    [SerializeField]
    private float m_Padding_4_3;

    protected override void Awake()
    {
        // Ratios are checked from widest down. For example, 1.6 fails 1.7777 and takes the 3:2
        // padding. Below 1.3333, m_FixedPadding keeps whatever value it already had.
        if (HardwareManager.Instance.ScreenRatio >= 1.7777f)
        {
            m_FixedPadding = m_Padding_16_9;
        }
        else if (HardwareManager.Instance.ScreenRatio >= 1.5f)
        {
            m_FixedPadding = m_Padding_3_2;
        }
        else if (HardwareManager.Instance.ScreenRatio >= 1.3333f)
        {
            m_FixedPadding = m_Padding_4_3;
        }
        base.Awake();
    }

    protected override void Update()
    {
        base.Update();

        if (m_ItemContainers != null && m_ItemContainers.Count > 0)
        {
            if (m_PrevItemContainerPosition != null)
            {
                // Distance is measured from the position at the last tick, not the last frame, so
                // slow drags still tick once they add up to more than 100 units.
                if (Vector3.Distance(m_PrevItemContainerPosition.Value, m_ItemContainers[0].transform.localPosition) > TICK_SFX_DISTANCE)
                {
                    m_CurrentTickSFXIndex++;
                    // The index wraps over the clip list. With 3 clips it runs 1, 2, 0, 1, so the
                    // first tick plays index 1, not 0.
                    m_CurrentTickSFXIndex %= SFXData.SFX_TRAY_CYCLE_ALL.Length;

                    AudioManager.Instance.PlaySFX(SFXData.SFX_TRAY_CYCLE_ALL[m_CurrentTickSFXIndex], false, 0.0f);
                    m_PrevItemContainerPosition = m_ItemContainers[0].transform.localPosition;
                }
            }
            else
            {
                m_PrevItemContainerPosition = m_ItemContainers[0].transform.localPosition;
            }
        }
    }
}
