/*
 * Moves a butterfly sprite on top of the shared flying logic. The base class decides when to land,
 * take off and stop; this class sets direction, speed and animation speed for each phase.
 * StartFlying picks a sprite different from the last one, then ChangeDirection aims at the fence
 * target with a small random jitter, or in a random leftward direction when there is no target.
 * Landing aims straight at the target with a clamped tilt and a fixed slow speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Butterfly : ScriptedFlyingObject
{
  
    #region Const
 
    private const float POWER_STROKE_SPEED_MULTIPLIER = 2f;

    private const float MAX_LANDING_ANGLE = 30f;
  
    private const float REGULAR_FLYING_MIN_ANIMATION_SPEED = 1f;

    private const float REGULAR_FLYING_MAX_ANIMATION_SPEED = 2f;

    private const float LANDING_ANIMATION_SPEED = 4f;

    private const float LANDED_ANIMATION_SPEED = 0.5f;

    /// <summary>
    /// Added to the normalised heading toward the fence, so x shifts by up to ±0.1 and y by up to
    /// ±0.2 before the heading is renormalised.
    /// </summary>
    private readonly Vector2 TARGET_DIRECTION_MIN_VARIATION = new Vector2(-0.1f, -0.2f);

    private readonly Vector2 TARGET_DIRECTION_MAX_VARIATION = new Vector2(0.1f, 0.2f);

    private readonly List<string> SPRITE_NAMES = new List<string>()
    {
        "Butterfly01", "Butterfly02", "Butterfly03", "Butterfly04", "Butterfly05", "Butterfly06"
    };
  
    #endregion

    #region Vars

    [SerializeField]
    protected bool m_OnPowerStroke;
    
    [SerializeField]
    protected float m_MinSpeed = 50.0f;
    
    [SerializeField]
    protected float m_MaxSpeed = 200.0f;

    [SerializeField]
    protected float m_LandingSpeed = 25.0f;
    
    [SerializeField]
    protected AlriLix m_Sprite;

    protected Vector3 m_FlightDirection;

    protected float m_Speed;

    protected Animation m_Animation;

    /// <summary>
    /// Static, so the last chosen sprite is shared by every butterfly, and the next one from any
    /// instance differs from it.
    /// </summary>
    protected static string m_LastSpriteName;

    #endregion
    
    private void Awake()
    {
        m_Animation = gameObject.GetComponent<Animation>();
    }
    
    protected override void Update()
    {
        // base.Update runs first and may start or finish a landing. The running check after it
        // then skips movement on the frame the object lands.
        base.Update();

        if(PauseManager.Instance.IsPaused || !m_IsRunning)
        {
            return;
        }

        float speed = m_Speed;

        if(!m_IsLandingOnFence && m_OnPowerStroke)
        {  
            // While not landing, a power stroke doubles the step; for example, m_Speed 100 moves
            // 200 units per second.
            speed *= POWER_STROKE_SPEED_MULTIPLIER;
        }

        transform.position += m_FlightDirection * speed * Time.deltaTime;
    }

    public override void StartFlying()
    {
        base.StartFlying();

        //Reset sprite
        List<string> spriteNames = new List<string>(SPRITE_NAMES);

        if(!string.IsNullOrEmpty(m_LastSpriteName))
        {
            spriteNames.Remove(m_LastSpriteName);
        }

        // Chooses from the five names left after removing the previous one, or from all six on the
        // first call.
        m_LastSpriteName = spriteNames[UnityEngine.Random.Range(0, spriteNames.Count)];
        m_Sprite.SwitchSprite(m_LastSpriteName);

        m_Animation.Play();

        ChangeDirection();
    }

    public override void StopFlying()
    {
        base.StopFlying();

        m_Animation.Stop();
    }

    public override void FlyAwayFromFence()
    {
        base.FlyAwayFromFence();
        // The base call sets m_IsRunning first, which ChangeDirection needs in order not to return
        // early. After landing the fence target is cleared, so this takes the random-range branch.
        ChangeDirection();
    }

    protected override void StartLandingOnFence()
    {
        base.StartLandingOnFence();

        m_FlightDirection = m_FenceTarget.position - transform.position;
        m_FlightDirection.z = 0.0f;
        m_FlightDirection.Normalize();
      
        transform.up = -m_FlightDirection;
        // DeltaAngle maps the z angle into -180..180 before clamping to ±30; for example, 350°
        // becomes -10° and 100° becomes 30°.
        transform.eulerAngles = new Vector3(0.0f, 0.0f, Mathf.Clamp(Mathf.DeltaAngle(0.0f, transform.eulerAngles.z), -MAX_LANDING_ANGLE, MAX_LANDING_ANGLE));

        // Landing uses the fixed m_LandingSpeed (25 by default) instead of the random flight
        // speed.
        m_Speed = m_LandingSpeed;

        //Fast forward wings out
        m_Animation[m_Animation.clip.name].speed = LANDING_ANIMATION_SPEED;
    }

    protected override void OnLandedOnFence()
    {
        base.OnLandedOnFence();

        // Slows the wing loop to half speed while the butterfly rests on the fence.
        m_Animation[m_Animation.clip.name].speed = LANDED_ANIMATION_SPEED;
    }
    
    private void ChangeDirection()
    {
        if(m_IsLandingOnFence || !m_IsRunning)
        {
            return;
        }

        if(null != m_FenceTarget)
        {
            m_FlightDirection = Vector3.Normalize(m_FenceTarget.position - transform.position);
            m_FlightDirection.x += UnityEngine.Random.Range(TARGET_DIRECTION_MIN_VARIATION.x, TARGET_DIRECTION_MAX_VARIATION.x);
            m_FlightDirection.y += UnityEngine.Random.Range(TARGET_DIRECTION_MIN_VARIATION.y, TARGET_DIRECTION_MAX_VARIATION.y);
        }
        else
        {
            // The base ranges keep x between -1 and -0.4, so the butterfly always heads left
            // toward the off-garden check in the base Update; y varies between -0.7 and 0.7.
            m_FlightDirection.x = UnityEngine.Random.Range(m_LowerDirectionRange.x, m_UpperDirectionRange.x);
            m_FlightDirection.y = UnityEngine.Random.Range(m_LowerDirectionRange.y, m_UpperDirectionRange.y);
        }

        m_FlightDirection.z = 0;
        m_FlightDirection.Normalize();
        
        transform.up = m_FlightDirection;

        // Each change picks a new speed, 50..200 by default, and an animation speed of 1..2.
        m_Speed = UnityEngine.Random.Range(m_MinSpeed, m_MaxSpeed);

        m_Animation[m_Animation.clip.name].speed = UnityEngine.Random.Range(REGULAR_FLYING_MIN_ANIMATION_SPEED, REGULAR_FLYING_MAX_ANIMATION_SPEED);
    }
}
