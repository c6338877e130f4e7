// Stand-in for Unity's Handheld (UnityEngine): a device; the call is logged.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate()");
        }
    }
}
