/*
 * Serializable per-entry settings for music and sound effects, each tagged with its type enum and
 * a base volume.
 */
using UnityEngine;

[System.Serializable]
public class BgmData 
{
  public BgmType Type;
  public float BaseVol;
	public bool Isloop;
}

[System.Serializable]
public class SeData 
{
  public SeType Type;
  public float BaseVol;
  public bool IsRandomVol;
  public bool IsRandomPitch;
}
