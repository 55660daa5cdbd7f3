using System;
using UnityEngine;

public class CircularUITimer : MonoBehaviour {

    #region Required Values

    [Header("Required Values")]
    // needed for updating the amount of pie that has already been used display
    [SerializeField]
    protected MeshRenderer m_TimerProgress;
    // Displays current color of the pie timer, where 1 is start to end
    [SerializeField]
    protected AlriLix m_TimerBG;

    #endregion

    #region Bounce values

    // Used for bouncing the Pie timer/analogous clock up and down on expiration.
    [SerializeField]
    [Header("Bounce Options")]
    protected bool m_BounceBelowThreshold;
    [SerializeField]
    [Tooltip("Bounce when below this time (in seconds)")]
    protected float m_BounceThreshold = 3f;
    // Y is most likely most used, could add selector?
    [SerializeField]
    protected Vector3 m_BounceMaxHeight = TIMER_BOUNCE_MAX_HEIGHT;

    // Default initial position
    protected Vector3 m_InitialPosition = new Vector3();
    #endregion

    #region Optional timer background coloring

    [Header("Color Selection")]
    // used to set the start, mid, and end colors of the timer
    [SerializeField]
    protected Color m_StartBgColor = STARTING_BG_COLOR;
    [SerializeField]
    protected Color m_MidBgColor = MID_BG_COLOR;
    [SerializeField]
    protected Color m_EndBgColor = ENDING_BG_COLOR;
    #endregion

    private static readonly Color STARTING_BG_COLOR = Color.green;
    private static readonly Color MID_BG_COLOR = Color.yellow;
    private static readonly Color ENDING_BG_COLOR = Color.red;
    private static readonly Vector3 TIMER_BOUNCE_MAX_HEIGHT = new Vector3( 0f, 20f, 0f );

    public void UpdateUI( Timer timer )
    {
        if ( m_TimerProgress != null )
        {
            // Progress and colour are only updated when a progress renderer is assigned.
            UpdateTimer( timer.Ratio );
            UpdateBGColor( timer.Ratio );
        }

        if( m_BounceBelowThreshold
            && timer.TimeLeft < m_BounceThreshold )
        {
            //This is a sine approach, which returns to the initial position at every whole second left, since sin(pi * t) is zero at every integer t
            //Utilizes math constant for pi
            transform.localPosition = ( m_InitialPosition + ( m_BounceMaxHeight )
                * Math.Abs(Mathf.Sin(timer.TimeLeft * (float)Math.PI))
                );
        }
    }

    protected void UpdateTimer( float ratio )
    {
        if ( m_TimerProgress.material != null )
        {
            // Floored just above zero so the _Cutoff value is never exactly 0.
            float progressRatio = Mathf.Clamp( ratio, 0.0001f, 1.0f );
            m_TimerProgress.material.SetFloat( "_Cutoff", progressRatio );
        }
    }

    protected void UpdateBGColor( float ratio )
    {
        if ( m_TimerBG != null )
        {
            Color currentColor;
            // Above half time the colour blends start to mid, below it mid to end; both halves are
            // rescaled to 0..1.
            if (ratio > 0.5f)
            {
                // E.g. ratio 0.75 becomes 0.5, an even start/mid mix; ratio 1 is pure start
                // colour.
                ratio = 1f - (1f - ratio) * 2f;
                currentColor = new Color( m_StartBgColor.r * ratio + m_MidBgColor.r * ( 1 - ratio ),
                    m_StartBgColor.g * ratio + m_MidBgColor.g * ( 1 - ratio ),
                    m_StartBgColor.b * ratio + m_MidBgColor.b * ( 1 - ratio ));
            }
            else
            {
                // E.g. ratio 0.25 becomes 0.5, an even mid/end mix; ratio 0 is pure end colour.
                ratio *= 2f;
                currentColor = new Color( m_MidBgColor.r * ratio + m_EndBgColor.r * ( 1 - ratio ),
                    m_MidBgColor.g * ratio + m_EndBgColor.g * ( 1 - ratio ),
                    m_MidBgColor.b * ratio + m_EndBgColor.b * ( 1 - ratio ) );
            }
            m_TimerBG.GetComponent<Renderer>().material.color = currentColor;
        }
    }
}
