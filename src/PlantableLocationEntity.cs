/*
 * Controls a planting hole on the map. On Awake it plays the hole's appear animation, registers
 * with the entity and thought bubble managers, and starts a 20-second countdown, after which the
 * hole fades out and destroys itself. One Timer first tracks the appear animation, then fires
 * m_HoleReadyToPlant and forces the thought bubble. The same Timer is later reused for the
 * one-second fade. A tap on the hole or its bubble is ignored while that timer runs; otherwise it
 * hides every hole's bubble and starts the wish customization flow with this hole as a parameter.
 * OnDestroy undoes the registrations.
 */
using UnityEngine;
using System.Collections.Generic;

using WorldMap.Entities.Components;
using WorldMap.Grid;
using WorldMap.Entities;

public class PlantableLocationEntity : TappableEntity, IThoughtBubbleHandler
{
    private const string HOLE_APPEAR_ANIMATION_NAME = "HoleAppearing";
    /// <summary>
    /// Seconds from Awake until the hole starts its one-second fade-out before being destroyed.
    /// </summary>
    private const float HOLE_AUTO_TIMER_TIME = 20.0f; // 20 sec

    public delegate void HoleReadyToPlant(PlantableLocationEntity plantableLocation);

    [SerializeField]
    protected Transform m_Center;

    [SerializeField]
    protected Animation m_HoleAnimation;

    [SerializeField]
    protected ParticleSystem m_HighlightParticleSystem;

    [SerializeField]
    protected ThoughtBubble m_ThoughtBubble;

    public HoleReadyToPlant m_HoleReadyToPlant;

    public Vector3 Center
    {
        get { return m_Center.transform.position; }
    }

    public Collider2D Collider
    {
        // Looked up again on every access: the Collider2D on the first Touchable entity component.
        get { return GetFirstEntityComponent<WorldMap.Entities.Components.Touchable>().GetComponent<Collider2D>(); }
    }

    /// <summary>
    /// Created with zero so that Update and the touch checks always have an object, even when there
    /// is no animation. While it has not been started, touches go through.
    /// </summary>
    private Timer m_HoleAppearTimer = new Timer(0);
    private Timer m_HoleAutoDestroyTimer;

    protected override void Awake()
    {
        base.Awake();

        if (m_HoleAnimation != null)
        {
            m_HoleAnimation.playAutomatically = false;
            m_HoleAnimation[HOLE_APPEAR_ANIMATION_NAME].speed = 1.5f;
            m_HoleAnimation.Play(HOLE_APPEAR_ANIMATION_NAME);

            // The timer runs for the clip's length, and the touch guards below treat the hole as
            // busy until it ends.
            m_HoleAppearTimer.StartTime = m_HoleAnimation[HOLE_APPEAR_ANIMATION_NAME].length;
            m_HoleAppearTimer.IsHandlingPauseManager = true;
            m_HoleAppearTimer.m_OnDone += OnHoleAppearAnimationFinish;
            m_HoleAppearTimer.Start();
        }

        // auto-disappear after timer
        m_HoleAutoDestroyTimer = new Timer(HOLE_AUTO_TIMER_TIME);
        m_HoleAutoDestroyTimer.IsHandlingPauseManager = true;
        m_HoleAutoDestroyTimer.m_OnDone += OnHoleAutoDestroyTimerDone;
        m_HoleAutoDestroyTimer.Start();

        if (m_ThoughtBubble != null)
        {
            // Set a callback for bubble button
            m_ThoughtBubble.OnButtonFired = OnThoughtBubbleTapped;
        }

        ThoughtBubbleManager.Instance.AddPlantEntityWithThoughtBubbleToList(this, transform.position);

        EntityManager.Instance.AddEntity(this);
    }

    protected void Update()
    {
        m_HoleAppearTimer.Update();

        if(m_HoleAutoDestroyTimer != null)
        {
            m_HoleAutoDestroyTimer.Update();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if(m_HoleAppearTimer != null)
        {
            // Clearing m_OnDone drops whichever callback is attached at that point, whether for
            // the appear or the disappear step.
            m_HoleAppearTimer.m_OnDone = null;
            m_HoleAppearTimer = null;
        }
        if (m_HoleAutoDestroyTimer != null)
        {
            m_HoleAutoDestroyTimer.m_OnDone -= OnHoleAutoDestroyTimerDone;
        }

        if (m_HoleReadyToPlant != null)
        {
            m_HoleReadyToPlant = null;
        }

        // Each manager is checked first, so teardown at shutdown, when the managers may already be
        // gone, does not go through their Instance.
        if (!EntityManager.IsInstanceNull)
        {
            EntityManager.Instance.RemoveEntity(this);
        }

        if (!ThoughtBubbleManager.IsInstanceNull)
        {
            ThoughtBubbleManager.Instance.RemovePlantEntityWithThoughtBubbleToList(this);
        }
	}

	public void ShowHighlight(bool show)
	{
	    if (m_HighlightParticleSystem != null)
	    {
            if (show)
            {
                // The object is activated before Play and stopped before it is deactivated, so the
                // particles start and stop together with its visibility.
                m_HighlightParticleSystem.gameObject.SetActive(true);
                m_HighlightParticleSystem.Play();
            }
            else
            {
                m_HighlightParticleSystem.Stop();
                m_HighlightParticleSystem.gameObject.SetActive(false);
            }
        }
	}

    public override void OnEntityTouched(object obj, TouchEventArgs args)
    {
        // OnThoughtBubbleTapped uses the same check. It also blocks touches during the one-second
        // fade, because the timer is running again then.
        if (m_HoleAppearTimer.IsStarted && !m_HoleAppearTimer.IsDone) return; // Ignore touch while animation is not done yet

        base.OnEntityTouched(obj, args);

        GoToCustomization();
    }

    // Implementation for IThoughtBubbleHandler interface
    public virtual void ShowThoughtBubble(bool immediate)
    {
        if(m_ThoughtBubble != null)
        {
            m_ThoughtBubble.Show(immediate);
        }
    }

    // Implementation for IThoughtBubbleHandler interface
    public virtual void HideThoughtBubble(System.Action callBack)
    {
        if (m_ThoughtBubble != null)
        {
            m_ThoughtBubble.Hide(callBack);
        }
    }

    public void TurnOffHole()
    {
        if (m_HoleAnimation != null)
        {
            m_HoleAnimation.gameObject.SetActive(false);
        }
    }

    public void TurnOnHole()
    {
        if (m_HoleAnimation != null)
        {
            m_HoleAnimation.gameObject.SetActive(true);
        }
    }

    private void OnHoleAppearAnimationFinish()
    {
        if (m_HoleReadyToPlant != null)
        {
            m_HoleReadyToPlant(this);
        }

        // Show thought bubble after hole appearance animation if applicable
        ThoughtBubbleManager.Instance.OnPlantEntityForceShowThoughtBubble(this);
    }

    private void OnHoleAutoDestroyTimerDone()
    {
        if (m_HoleAnimation != null)
        {
            iTween.FadeTo(m_HoleAnimation.gameObject, 0.0f, 1.0f);
        }

        // Assigning m_OnDone instead of adding to it means OnHoleAppearAnimationFinish cannot fire
        // a second time. The 1-second run matches the FadeTo duration, after which
        // OnHoleDisappearAnimationFinish destroys the GameObject.
        m_HoleAppearTimer.m_OnDone = OnHoleDisappearAnimationFinish;
        m_HoleAppearTimer.Start(1.0f);
    }

    private void GoToCustomization()
    {
        // Hide all HoleEntity thought bubbles. To do that, get all active HoleEntities and
        // loop through them to call HideThoughtBubble.
        GardenManager.Instance.PlantableLocationEntities.ForEach(
            delegate(Entity entity)
            {
                (entity as PlantableLocationEntity).HideThoughtBubble(null);
            });

        var parameters = new Dictionary<string, object>();
        // This hole is passed to the GO_TO_WISH_CUSTOMIZATION action under this key, with a null
        // callback.
        parameters.Add("TAPPABLE_PLANT_LOCATION_KEY", this);

        // Hide thought bubble immediately.
        ThoughtBubbleManager.Instance.OnPlantEntityForceHideThoughtBubble(this, null);
        FlowManager.Instance.TriggerAction("GO_TO_WISH_CUSTOMIZATION", parameters, null);
    }

    private void OnHoleDisappearAnimationFinish()
    {
        Destroy(gameObject);
    }

    private void OnThoughtBubbleTapped()
    {
        // Ignore touch while animation is not done yet
        if (m_HoleAppearTimer.IsStarted && !m_HoleAppearTimer.IsDone)
        {
            return;
        }

        GoToCustomization();
    }
}
