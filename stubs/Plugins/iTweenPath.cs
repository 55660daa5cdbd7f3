// Stand-in for iTween's path component (iTweenPath): a named list of world points that tweens can follow.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path placed in the scene: its points (world positions) under a name. While enabled it can
/// be found by name with GetPath.
/// </summary>
public class iTweenPath : MonoBehaviour
{
    // Enabled paths; the name is read at lookup, so it may be set after the component is added.
    private static readonly List<iTweenPath> s_EnabledPaths = new List<iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    /// <summary>
    /// The points of the enabled path with this name (not case sensitive), or null.
    /// </summary>
    public static Vector3[] GetPath(string requestedName)
    {
        foreach (iTweenPath path in s_EnabledPaths)
        {
            if (path != null && string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
            {
                return path.nodes.ToArray();
            }
        }

        Debug.LogError("iTweenPath: no path named " + requestedName + " is enabled.");
        return null;
    }

    private void OnEnable()
    {
        if (!s_EnabledPaths.Contains(this))
        {
            s_EnabledPaths.Add(this);
        }
    }

    private void OnDisable()
    {
        s_EnabledPaths.Remove(this);
    }

    private void OnDestroy()
    {
        s_EnabledPaths.Remove(this);
    }
}
