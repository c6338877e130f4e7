// Stand-in for Unity's UnityEngine.Serialization namespace: src names it in a using only, so it needs no types.
namespace UnityEngine.Serialization
{
}
