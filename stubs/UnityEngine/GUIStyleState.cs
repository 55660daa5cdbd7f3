// Stand-in for Unity's GUIStyleState: the background of a GUI style in one state.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
    }
}
