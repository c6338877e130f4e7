/*
 * Holds inspector-assigned weapon parameters and tips behind one shared instance I, set by the
 * first Awake. GetWeaponParam indexes the list by WEAPON_TYPE value, and GetRandomTips picks one
 * tip in the region's language.
 */
using System.Collections.Generic;
using UnityEngine;

//ゲームで使われているパラメータ類をデータベース化して管理
public class MasterData : MonoBehaviour
{
    public static MasterData I { get; private set; }

    [SerializeField] List<WeaponParam> m_WeaponParam;

    [SerializeField] TipsData[] m_TipsDataArray;    //Tips用データ配列

    // Use this for initialization
    void Awake () {
        if (I != null)
        {
            Destroy(this);
            return;
        }
        I = this;
    }

    //各武装のパラパターを返す
    public WeaponParam GetWeaponParam(WEAPON_TYPE _type)
    {
        int index = (int)_type;
        // Enum values at or past the list's count return null instead of throwing.
        if (index >= m_WeaponParam.Count)
        {
            return null;
        }
        return m_WeaponParam[index];
    }

    //Tipsを返す
    public string GetRandomTips()
    {
        string ret = string.Empty;
        // Integer Random.Range excludes its upper bound, so with 5 tips rand is 0 to 4.
        int rand = Random.Range(0, m_TipsDataArray.Length);
        if (GameArchive.I.RegionIsJapan())
        {
            ret = m_TipsDataArray[rand].TipsJp;
        }
        else
        {
            ret = m_TipsDataArray[rand].TipsEN;
        }
        return ret;
    }
}
