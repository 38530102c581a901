// Stand-in for UnityEngine.Font: a named font asset.
namespace UnityEngine
{
    public class Font : Object { }
}
