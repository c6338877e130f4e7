/*
 * Serializable structs for stage setup: enemy spawn groups, stage timers and colors, palettes,
 * enemy prefab pools, tip texts and module card parameters. The [Serializable] attribute lets
 * Unity save them and edit them in the inspector.
 */
using UnityEngine;
using System;
using ExitGames.Client.GUI;

[Serializable]
public struct EnemyGroupData
{
    /// <summary>
    /// EnemyGroupData is a struct, so a copy read from m_EnemyGroups must be written back for
    /// changes to m_WasStarted or m_Count to persist.
    /// </summary>
    public float m_StartTime;
    public bool m_WasStarted;
    public EnemyNo m_EnemyNo;
    public int m_EnemyNum;
    public float m_Interval;
    public ENEMY_SPAWN_AREA m_SpawnArea;
    
    public int m_Count;             //生成数カウンター
}

[Serializable]
public struct StageData
{
    public float Timer;
    public bool IsBossStage;
    public int m_PaletteNo;
    public Color m_GroundColor;
    public Color m_PlayerColor;
    public Color m_EnemyColor;
    public float m_EnemyHpRate;
    public EnemyGroupData[] m_EnemyGroups;
}

[Serializable]
public struct PaletteData
{
    public Color m_GroundColor;
    public Color m_PlayerColor;
    public Color m_EnemyColor;
}

[Serializable]
public struct EnemyData
{
    public EnemyNo m_EnemyNo;
    public GameObject m_EnemyPrefab;
    public EnemyCommonParam[] m_EnemyParam;     //ロード用
    /// <summary>
    /// Copies of this struct share the same m_PoolObjs array, but each copy has its own m_Count.
    /// </summary>
    public GameObject[] m_PoolObjs;             //プーリングした後の現物
    public int m_CanPoolNum;                    //プーリング可能数
    public int m_Count;                         //最終生成数カウンター
}

[Serializable]
public struct TipsData
{
    [Multiline]
    public string TipsJp;
    [Multiline]
    public string TipsEN;
}


[Serializable]
public struct ModuleParam
{
    public MODULE_CARD_EFFECT Type;
    public bool isActiveCard;
    public float FindRatePoint;
    public int MinEffectValue;
    public int MaxEffectValue;
    public int ValueForUpGrade;
    public string DetailTextJp;
    public string DetailTextEn;
    public bool m_IsAbleToEquipOnlyOne;
    public bool m_BattleOnly;
    public bool m_CoopOnly;
    public bool m_CanUpgradeModule;
    public bool m_IsOnlyOneUpgradeModule;
}
