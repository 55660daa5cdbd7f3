// Stand-in for the in-app purchase store: answers that nothing is paid for; only a test's own call can unlock a product or report a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store, made on first use as a component of its own object (so a destroyed store is made
/// again when next asked for). There is no store to reach here: no product is unlocked and no
/// purchase happens unless a test calls RaisePurchaseSucceededForTest.
/// </summary>
public class InAppStore : MonoBehaviour
{
    private static InAppStore s_Instance;

    /// <summary>
    /// Called with the product id when a purchase succeeds.
    /// </summary>
    public Action<string> m_PurchaseSucceeded;

    private readonly HashSet<string> m_UnlockedProducts = new HashSet<string>();

    public static InAppStore Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new GameObject("InAppStore").AddComponent<InAppStore>();
            }
            return s_Instance;
        }
    }

    public static bool IsInstanceNull { get { return s_Instance == null; } }

    public bool IsProductUnlocked(string productId)
    {
        return m_UnlockedProducts.Contains(productId);
    }

    #region Stand-in only, for tests
    /// <summary>
    /// Does what a successful purchase does: unlocks the product and tells the listeners.
    /// </summary>
    public void RaisePurchaseSucceededForTest(string productId)
    {
        m_UnlockedProducts.Add(productId);
        if (m_PurchaseSucceeded != null)
        {
            m_PurchaseSucceeded(productId);
        }
    }
    #endregion

    private void OnDestroy()
    {
        if (ReferenceEquals(s_Instance, this))
        {
            s_Instance = null;
        }
    }
}
