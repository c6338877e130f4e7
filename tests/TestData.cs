using System;
using UnityEngine;

/// <summary>
/// The inspector data that the scenes hold in the game (master data arrays, clips, prefabs),
/// as plain test data: only what the jobs' code reads.
/// </summary>
public static class TestData
{
    public static void Fill(string scene, GameObject[] roots)
    {
        foreach (var root in roots)
        {
            var sound = root.GetComponent<SoundMgr>();
            if (sound != null)
            {
                var clips = new BgmClipData[Enum.GetValues(typeof(BgmType)).Length];
                for (int i = 0; i < clips.Length; i++) clips[i] = new BgmClipData();
                World.Set(sound, "m_BgmClipArray", clips);
            }
        }
    }
}
