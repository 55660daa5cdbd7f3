// Stand-in for Unity's AnimationEvent: a message sent by name when the playing clip's time passes it.
namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public float floatParameter;
        public int intParameter;
        public string stringParameter = "";
        public Object objectReferenceParameter;
        public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;

        // The state that fired the event, while it is being sent.
        public AnimationState animationState { get; internal set; }
    }
}
