// Stand-in for the AlriLix 2D sprite kit's atlas (sprite collection): no texture here, only the collection's name.
using UnityEngine;

/// <summary>
/// A sprite collection, kept on an atlas prefab. Its object name is the collection's name; the
/// sprites in it are known only by the names that AlriLix sprites switch to.
/// </summary>
public class AlriLixAtlasData : MonoBehaviour
{
}
