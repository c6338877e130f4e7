/*
 * Serializable Inspector record pairing an EnemyNo with a Sprite and MaxNum.
 */
using UnityEngine;

[System.Serializable]
public class EnemySpriteData {
	public EnemyNo Type;
	public Sprite Sprite;
	public int MaxNum;
}
