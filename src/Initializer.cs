/// <summary>
/// Abstract class for any object the needs to be initialized in a logical order with its
/// child objects, such as initializing the camera before putting a plant into
/// the area within its viewable field. It ensures objects are initialized in a reverse
/// tree-like fashion.
/// </summary>
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Children are initialized before the parent is marked as initialized, so when a node reports
/// initialized its whole subtree has finished.
/// </summary>
public class Initializer : MonoBehaviour
{
	[SerializeField]
	protected List<Initializer> m_Children;

	protected bool m_IsInitialized = false;

	public bool IsInitialized
	{
		get { return m_IsInitialized; }
	}

	public virtual void Initialize()
	{
        // m_Children must be assigned, and an Initializer must not appear twice in the tree, or it
        // will be initialized more than once.
        m_Children.ForEach(x => x.Initialize());
		m_IsInitialized = true;
	}
}
