// Stand-in for Unity's ISerializationCallbackReceiver: told after an object's serialized fields are copied in (Instantiate).
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
