/*
 * Serializable Inspector record pairing a DRONE_TYPE with its prefab.
 */
using UnityEngine;

// ドローンプレハブ構造体
[System.Serializable]
public class DronePrefabData {
	public DRONE_TYPE Type;
	public GameObject Prefab;
}
