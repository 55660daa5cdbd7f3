/*
 * Drives a flying object's life cycle in the x-y plane and leaves the movement itself to
 * subclasses. StartFlying places the object past the right side of the last garden extension.
 * While a fence target is set, Update starts landing within 40 units and declares the object
 * landed once the distance starts growing; landing pauses the object and clears the target.
 * FlyAwayFromFence resumes it, and once it passes the left threshold it is hidden and m_OnComplete
 * fires.
 */
using System;
using UnityEngine;

public class ScriptedFlyingObject : MonoBehaviour
{
  
    #region Const


    protected const float OFF_GARDEN_THRESHOLD_DISTANCE = 200.0f;

    protected const float START_LAND_ON_FENCE_DISTANCE = 40.0f;
  
    #endregion

    #region Vars

    public Action m_OnLandedOnFence;

    public Action m_OnComplete;

    /// <summary>
    /// Null means there is nowhere to land, so Update watches the off-garden threshold instead.
    /// </summary>
    protected Transform m_FenceTarget;

    protected bool m_IsRunning;

    protected bool m_IsLandingOnFence;

    protected float m_DistanceToTarget;

    protected Vector3 m_LowerDirectionRange = new Vector3(-1f, -0.7f, 0.0f);

    protected Vector3 m_UpperDirectionRange = new Vector3(-0.4f, 0.7f, 0.0f);

    #endregion

    #region Get/Set

    public Transform FenceTarget
    {
        set { m_FenceTarget = value; }
    }

    #endregion
    
    protected virtual void Update()
    {
        if(PauseManager.Instance.IsPaused || !m_IsRunning)
        {
            return;
        }
      
        //Update to fence if is not ending
        if(null != m_FenceTarget)
        {
            Vector3 distance = m_FenceTarget.position - transform.position;
            distance.z = 0;
            float magnitude = distance.magnitude;

            // Distance ignores z, so depth differences never delay landing.
            if(!m_IsLandingOnFence && magnitude < START_LAND_ON_FENCE_DISTANCE)
            {
                StartLandingOnFence();
            }
            else if(m_IsLandingOnFence)
            {
                //Check for land
                if(magnitude > m_DistanceToTarget)
                {
                  OnLandedOnFence();
                }

                // Stored on every landing frame for the next frame's comparison. The first growth
                // in distance means the object has reached or passed the target.
                m_DistanceToTarget = magnitude;
            }
        }
        else
        {
            //Flying away from garden, check for threshold
            float threshold = -GameConstants.IPAD_RESOLUTION.x / 2.0f - OFF_GARDEN_THRESHOLD_DISTANCE;

            // With resolution width W the threshold is -W/2 - 200.
            if(transform.position.x < threshold)
            {
                StopFlying();
            }
        }
    }

    public virtual void StartFlying()
    {
        m_IsRunning = true;
        gameObject.SetActive(true);

        Vector3 position = Vector3.zero;
        position.z = transform.position.z;
        // With width W and N extensions the start x is (N - 0.5)·W + 200; for example, N = 2 gives
        // 1.5W + 200.
        position.x = GameConstants.IPAD_RESOLUTION.x * (WorldMap.Grid.GardenManager.Instance.NumberGardenExtensions  - 0.5f) + OFF_GARDEN_THRESHOLD_DISTANCE;

        transform.position = position;
    }

    public virtual void StopFlying()
    {
        m_IsRunning = false;
        gameObject.SetActive(false);

        if (null != m_OnComplete)
        {
            m_OnComplete();
        }
    }
    
    public virtual void FlyAwayFromFence()
    {
        m_IsRunning = true;
    }

    protected virtual void StartLandingOnFence()
    {
        m_IsLandingOnFence = true;
        m_DistanceToTarget = Vector3.Magnitude(m_FenceTarget.position - transform.position);
    }

    protected virtual void OnLandedOnFence()
    {
        m_IsLandingOnFence = false;
        m_IsRunning = false;

        // Clearing the target makes later frames, and the subclass's next heading, use the
        // leaving-the-garden path.
        m_FenceTarget = null;

        if (null != m_OnLandedOnFence)
        {
          m_OnLandedOnFence();
        }
    }
}
