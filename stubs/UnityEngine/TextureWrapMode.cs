// Stand-in for Unity's TextureWrapMode: how coordinates outside a texture are read.
namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }
}
