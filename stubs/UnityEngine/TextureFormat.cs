// Stand-in for Unity's TextureFormat: the pixel formats the code names.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5,
    }
}
