/*
 * Randomly marks some fence pieces as active targets as they wake. Static counters shared by all
 * instances keep the first six pieces inactive and allow at most three active pieces at once.
 */
using UnityEngine;
using WorldMap.Grid;
using System;

public class FenceTarget : MonoBehaviour
{
    private const int MAX_NUM_ACTIVE_TARGETS = 3;
    private const int NUM_TARGETS_BEHIND_HOUSE = 7;
    
    private static int m_TotalTargets;
    private static int m_NumActiveTargets = 0;
    
    public bool IsActive
    {
        get;
        private set;
    }
    
    void Awake()
    {
        // Counts are static; OnDestroy takes each piece off again, so a new scene counts afresh.
        m_TotalTargets++;
        if (m_TotalTargets < NUM_TARGETS_BEHIND_HOUSE || m_NumActiveTargets >= MAX_NUM_ACTIVE_TARGETS)
        {
            IsActive = false;
            return;
        }
        
        // An eligible piece, such as the seventh to wake while fewer than three are active, has a
        // 30% chance to become active.
        if (UnityEngine.Random.Range(0f, 1f) < 0.3f)
        {
            IsActive = true;
            m_NumActiveTargets++;
        }
    }

    void OnDestroy()
    {
        m_TotalTargets--;
        if (IsActive)
        {
            // Only pieces that took an active slot give it back.
            m_NumActiveTargets--;
        }
    }
}
