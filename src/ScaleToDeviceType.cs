/*
 * On Awake, records the starting scale, position and renderer size, then scales the transform by a
 * phone or tablet factor. When a renderer is available, it also shifts the position so the edge
 * chosen by the anchor stays where it was. The anchor enum packs a vertical flag and a horizontal
 * flag into one value, and ScaleAndPosition unpacks them with bit masks.
 */
using UnityEngine;

/// <summary>
/// Same purpose as scale to device, but intended for specific components
/// on object hiearchy.
/// </summary>
public class ScaleToDeviceType : MonoBehaviour
{
    [SerializeField]
    protected Renderer m_Renderer;

    protected Vector3 m_StartingPosition;
    protected Vector3 m_StartingScale;
    protected Vector3 m_StartingRenderBounds;

    [Header("Scaling Values")]
    [SerializeField]
    protected float m_PhoneScale = 1.0f;
    [SerializeField]
    protected float m_TabletScale = 0.6f;

    [Header("Repositioning Values")]
    [SerializeField]
    protected eAnchorPosition m_AnchorPosition = eAnchorPosition.Center;
    [SerializeField]
    protected bool m_AnchorUsingScaleOne = true;

    /// <summary>
    /// Each value combines exactly one vertical flag with one horizontal flag, e.g. TopLeft is 1 |
    /// 16 = 17 and Center is 2 | 32 = 34.
    /// </summary>
    public enum eAnchorPosition
    {
		TopLeft		= TOP_ANCHOR | LEFT_ANCHOR,
        TopCenter   = TOP_ANCHOR | CENTER_ANCHOR,
		TopRight	= TOP_ANCHOR | RIGHT_ANCHOR,
		Left 		= MID_ANCHOR | LEFT_ANCHOR,
		Center		= MID_ANCHOR | CENTER_ANCHOR,
		Right		= MID_ANCHOR | RIGHT_ANCHOR,
		BotLeft		= BOT_ANCHOR | LEFT_ANCHOR,
		BotCenter	= BOT_ANCHOR | CENTER_ANCHOR,
		BotRight	= BOT_ANCHOR | RIGHT_ANCHOR
    }

    /// <summary>
    /// Vertical flags sit in bits 0 to 2 and horizontal flags in bits 4 to 6, so the two groups
    /// never share a bit and can be tested independently.
    /// </summary>
    private const int TOP_ANCHOR	= 1 << 0;
    private const int MID_ANCHOR	= 1 << 1;
    private const int BOT_ANCHOR	= 1 << 2;
    private const int LEFT_ANCHOR	= 1 << 4;
    private const int CENTER_ANCHOR	= 1 << 5;
    private const int RIGHT_ANCHOR	= 1 << 6;

    protected virtual void Awake()
    {
        m_StartingScale = this.transform.localScale;
        if (m_Renderer == null)
        {
            m_Renderer = this.GetComponentInChildren<Renderer>();
        }

        // Without a renderer, the starting position and bounds stay at zero, and ScaleAndPosition
        // only scales without repositioning.
        if (m_Renderer != null)
        {
            m_StartingPosition = this.transform.localPosition;
            m_StartingRenderBounds = m_Renderer.bounds.size;

            // Divides out the renderer's world scale to get its size at scale one, e.g. bounds 200
            // wide at lossy scale 2 become 100.
            if (m_AnchorUsingScaleOne)
            {
				Vector2 scale = m_Renderer.transform.lossyScale;
                m_StartingRenderBounds.x /= scale.x;
                m_StartingRenderBounds.y /= scale.y;
            }
        }

		ScaleAndPosition();
    }

	/// <summary>
	/// Multiplies the current scale rather than the starting one, so each further call compounds,
	/// e.g. two calls at 0.6 leave 0.36 of the start scale, while position is always rebuilt from
	/// the starting values.
	/// </summary>
	public void ScaleAndPosition()
	{
		if(HardwareManager.Instance.IsTablet())
		{
        	this.transform.localScale *= m_TabletScale;
		}
		else
		{
			this.transform.localScale *= m_PhoneScale;
		}

		if(m_Renderer != null)
        {
            // Positive when the object shrank, e.g. start 1 and tablet 0.6 give 0.4; with a stored
            // height of 100, renderDelta.y becomes 100 × 0.4 × 0.5 = 20.
            Vector3 scaleDelta = (m_StartingScale - this.transform.localScale);
            Vector2 renderDelta = new Vector2(m_StartingRenderBounds.x * scaleDelta.x, m_StartingRenderBounds.y * scaleDelta.y);
            renderDelta *= 0.5f;

            Vector3 newPos = m_StartingPosition;
            int anchorFlags = (int)m_AnchorPosition;
            // Top is tested before bottom, and a mid anchor matches neither, so Center and Left
            // leave y unchanged; in the example above, a top anchor moves y up by 20.
            int flag = anchorFlags & TOP_ANCHOR;
            if (flag == TOP_ANCHOR)
            {
                newPos.y += renderDelta.y;
            }
            else
            {
                flag = anchorFlags & BOT_ANCHOR;
                if (flag == BOT_ANCHOR)
                {
                    newPos.y -= renderDelta.y;
                }
            }

            // Right adds and Left subtracts half the width change, while a center anchor matches
            // neither and keeps x at its starting value.
            flag = anchorFlags & RIGHT_ANCHOR;
            if (flag == RIGHT_ANCHOR)
            {
                newPos.x += renderDelta.x;
            }
            else
            {
                flag = anchorFlags & LEFT_ANCHOR;
                if (flag == LEFT_ANCHOR)
                {
                    newPos.x -= renderDelta.x;
                }
            }

            this.transform.localPosition = newPos;
        }
	}
}
