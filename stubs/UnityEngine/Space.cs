// Stand-in for Unity's Space: world or local axes for Transform.Translate and Rotate.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
