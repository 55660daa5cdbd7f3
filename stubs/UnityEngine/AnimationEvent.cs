// Stand-in for Unity's AnimationEvent: a message sent by name when the playing clip's time passes it.
namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
    }
}
