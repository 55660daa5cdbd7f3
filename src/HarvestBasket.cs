using UnityEngine;
using System.Collections.Generic;
using GameEnums;

/// <summary>
/// Basket that receives harvested fruit; tapping it opens the full basket and notifies observers.
/// </summary>
public class HarvestBasket : SubjectObserver
{
    /// <summary>
    /// World units added to the landing height after each target is handed out, so later fruit
    /// stacks above earlier fruit.
    /// </summary>
    protected const float HEIGHT_INCREMENT = 3.0f;

    // Ribbon sprites
    protected readonly Dictionary<eCharacter, string> RIBBON_SPRITE_NAMES = new Dictionary<eCharacter, string>
    {
        { eCharacter.STRAWBERRY_SHORTCAKE, "SSCRibbon" },
        { eCharacter.CHERRY_JAM, "CherryRibbon" },
        { eCharacter.RASPBERRY_TORTE, "RaspRibbon" },
        { eCharacter.BLUEBERRY_MUFFIN, "BlueRibbon" },
        { eCharacter.ORANGE_BLOSSOM, "OrangeRibbon" },
        { eCharacter.LEMON_MERINGUE, "LemonRibbon" },
        { eCharacter.PLUM_PUDDING, "PlumRibbon" }
    };
    
    [SerializeField] protected BoxCollider m_DragZone;
    [SerializeField] protected BoxCollider m_LandingZone;
    
    [SerializeField] protected AlriLix m_RibbonSprite;
    
    [SerializeField] protected UIButton m_Button;
    [SerializeField] protected UIPanel m_ParentPanel;
    [SerializeField] protected UIPanel m_ChildPanel;

    [SerializeField] protected GameObject m_MainVisual;
    [SerializeField] protected GameObject m_WhiteOutline;

    [SerializeField] protected AudioClip m_BasketToPlantSFX;
    #region Properties

    protected float m_CurrentTargetHeightOffset;

    protected Vector3 m_InitialScale;

    protected Vector3 m_InitialOutlineScale;

    protected int m_SequenceCount;

    /** ReadOnly property returns a float containing the depth of the planting / dragging zone. */
    public float DragZoneDepth
    {
        get
        {
            return m_DragZone.bounds.center.z;
        }
    }

    public Transform HarvestParent
    {
        get
        {
            return m_MainVisual.transform;
        }
    }

    #endregion

    #region Unity Functions

    protected void Awake()
    {
        m_Button.ButtonFiredResponse += OnBasketButtonFired;
        // Captured before any tween runs so Hide can scale the visual back to its authored size.
        m_InitialScale = m_MainVisual.transform.localScale;
        m_InitialOutlineScale = m_WhiteOutline.transform.localScale;
    }

    #endregion

    #region Public Methods

    /** Animates the back panel indicating its the users turn */
    public void Pulse()
    {
        m_ChildPanel.GetComponent<PulseHint>().StartPulsing(true);
    }

    /** Determine if a given position is inside the assigned drag zone */
    public bool IsInDragZone(Vector3 position)
    {
        return m_DragZone.bounds.Contains(position);
    }

    
    /** Get a randomized target location a piece of fruit in the basket can be dropped to. */
    public Vector3 GetTargetPosition(BoxCollider objectBounds)
    {
        // Y sits on the landing floor plus the stack offset plus half the fruit's height, so the
        // fruit's bottom rests on the current layer. X and Z are random within the landing zone,
        // but only X is clamped below.
        Vector3 targetPosition = new Vector3(Random.Range(m_LandingZone.bounds.min.x, m_LandingZone.bounds.max.x), 
                                             m_LandingZone.bounds.min.y + m_CurrentTargetHeightOffset + objectBounds.bounds.extents.y,
                                             Random.Range(m_LandingZone.bounds.min.z, m_LandingZone.bounds.max.z));

        // Check Side Bounds for x 
        // Left side
        if (targetPosition.x - objectBounds.bounds.extents.x < m_LandingZone.bounds.min.x)
        {
            // Only one side is corrected. A fruit wider than the zone ends up centred on the min
            // edge plus its half width.
            targetPosition.x = m_LandingZone.bounds.min.x + objectBounds.bounds.extents.x;
        }
        // Right side
        else if (targetPosition.x + objectBounds.bounds.extents.x > m_LandingZone.bounds.max.x)
        {
            targetPosition.x = m_LandingZone.bounds.max.x - objectBounds.bounds.extents.x;
        }

        // increment target height offset
        m_CurrentTargetHeightOffset += HEIGHT_INCREMENT;

        // return the current target
        return targetPosition;
    }

    /** Shows the basket by animating the parent panel 
     * @return the number of animations that will be called */
    public int ShowPartial(UIPanel.PanelAnimationCompleteDelegate callback = null)
    {
        // Returns how many panel animations were started, so the caller can count completion
        // callbacks before moving on.
        int sequenceCount = 0;

        m_ParentPanel.PanelAnimationComplete = callback;
        ++sequenceCount;
        m_ParentPanel.Show(true, true);

        return sequenceCount;
    }

    /** Shows the complete basket by animating both the parent and child panel 
     * @return the number of animations that will be called */
    public int ShowAll(UIPanel.PanelAnimationCompleteDelegate callback = null)
    {
        int sequenceCount = 0;

        // The parent is only animated when hidden, so calling this after ShowPartial starts just
        // the child animation and returns 1, not 2.
        if (m_ParentPanel.IsHidden)
        {
            m_ParentPanel.PanelAnimationComplete = callback;
            ++sequenceCount;
            m_ParentPanel.Show(true, true);
        }

        m_ChildPanel.PanelAnimationComplete = callback;
        ++sequenceCount;
        m_ChildPanel.Show(true, true);

        // The outline shrinks to zero and the visual grows to unit scale over the same duration as
        // the child panel's animation.
        iTween.ScaleTo(m_WhiteOutline, Vector3.zero, m_ChildPanel.m_AnimationDuration);
        iTween.ScaleTo(m_MainVisual, Vector3.one, m_ChildPanel.m_AnimationDuration);

        return sequenceCount;
    }

    /** Hides the basket by animating the parent and child panel 
     * @return the number of animations that will be called */
    public int Hide(UIPanel.PanelAnimationCompleteDelegate callback = null)
    {
        int sequenceCount = 0;      

        // Each panel is only counted if it is actually animating out. Both already hidden returns
        // 0 and the callback never fires.
        if (!m_ParentPanel.IsHidden)
        {
            m_ParentPanel.PanelAnimationComplete = callback;
            ++sequenceCount;
            m_ParentPanel.Hide(true, true);
        }

        if (!m_ChildPanel.IsHidden)
        {
            m_ChildPanel.PanelAnimationComplete = callback;
            ++sequenceCount;
            m_ChildPanel.Hide(true, true);
            // Restores the scales captured in Awake, undoing the scales set in ShowAll.
            iTween.ScaleTo(m_MainVisual, m_InitialScale, m_ChildPanel.m_AnimationDuration);
            iTween.ScaleTo(m_WhiteOutline, m_InitialOutlineScale, m_ChildPanel.m_AnimationDuration);
        }

        return sequenceCount;
    }

    public void SetSprite(eCharacter character)
    {
        // Throws KeyNotFoundException for any character not in RIBBON_SPRITE_NAMES.
        m_RibbonSprite.SwitchSprite(RIBBON_SPRITE_NAMES[character]);
    }

    #endregion

    #region Callbacks

    protected void OnBasketButtonFired()
    {
        AudioManager.Instance.PlaySFX(m_BasketToPlantSFX);

        // The first tap clears the first-harvest flag, so this branch runs only once per save.
        if (SaveManager.Instance.IsFirstHarvest)
        {
            SaveManager.Instance.IsFirstHarvest = false;
        }

        // The button is disabled first so repeated taps cannot replay the open sequence or notify
        // observers twice.
        m_Button.SetEnabled(false);
        m_ChildPanel.GetComponent<PulseHint>().StopPulsing(true);
        // Pulsing may leave the panel mid-scale, so it is snapped to unit scale before ShowAll
        // animates it.
        m_ChildPanel.transform.localScale = Vector3.one; // override the hint's Rescale values

        ShowAll();

        NotifyObservers();
    }

    #endregion
}
