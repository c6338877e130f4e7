using UnityEngine;

/// <summary>
/// One BGM clip; SoundMgr's array holds them in BgmType order.
/// </summary>
[System.Serializable]
public class BgmClipData
{
    public AudioClip Clip;
}
