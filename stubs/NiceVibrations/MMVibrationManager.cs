// Stand-in for NiceVibrations' MMVibrationManager and HapticTypes (MoreMountains.NiceVibrations): a device; the call is logged.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        Success,
        Failure,
        LightImpact,
        HeavyImpact
    }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
            Debug.Log("MMVibrationManager.Haptic(" + type + ")");
        }
    }
}
