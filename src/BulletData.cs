/*
 * Serializable Inspector record pairing a player bullet type with its prefab, pooled instances,
 * their Transforms, pool size and a counter.
 */
using UnityEngine;

// Bullet管理構造体
[System.Serializable]
public class BulletData {
	public PLAYER_BULLET m_BulletType;		// 弾タイプ
	public GameObject m_Prefab;				// プレファブ
	public GameObject[] m_BulletPool;       // オブジェクトプール　
	public Transform[] m_BulletTransform;   // CachedTransformのために追加
	public int m_PoolNum;                   // オブジェクトプールの数
	public int m_Count;						// プレイヤー弾管理用カウント
}
