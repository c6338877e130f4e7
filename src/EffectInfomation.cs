/*
 * Declares serializable settings for effects. EffectData holds what is needed to spawn and pool
 * one effect type, and EnemyEffectColor pairs an enemy number with a colour.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// エフェクトデータ
/// </summary>
[System.Serializable]
public struct EffectData
{
    public MAIN_EFFECT  m_EffectType;           // 種別
    public EffectParent m_Parent;               // 親の種別
    public GameObject   m_EffectPrefab;         // プレハブ
    public SeType       m_EffectSe;             // SE
    public List<GameObject>      m_PoolObjs;         // プール
    public bool         m_ChangeColor;          // エフェクトで敵の色に変更するかどうか
    public int          m_CanPoolNum;           // プールできる数
    public int          m_Count;                // 使用カウント

    public EffectData(MAIN_EFFECT _type, EffectParent _parent, GameObject _prefab, SeType _seType, bool _chnageColor, int _poolNum)
    {
        m_EffectType = _type;
        m_Parent = _parent;
        m_EffectPrefab = _prefab;
        m_EffectSe = _seType;
        m_CanPoolNum = _poolNum;
        m_ChangeColor = _chnageColor;
        // EffectData is a struct, so any copies share this one List reference. The constructor
        // starts the list empty and the use count at zero.
        m_PoolObjs = new List<GameObject>();
        m_Count = 0;
    }
}


/// <summary>
/// エフェクトカラー情報
/// </summary>
[System.Serializable]
public class EnemyEffectColor
{
    // 敵番号
    public EnemyNo m_EnemyNo;

    // 色
    public Color m_Color;

}
