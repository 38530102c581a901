// Stand-in for UnityEngine.ISerializationCallbackReceiver: told before an object is serialized and after it is read.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
