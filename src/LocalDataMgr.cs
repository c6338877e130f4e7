/*
 * Keeps the game's save data in memory as one object per LOCAL_DATA kind and moves each kind to
 * and from files through LocalSaveData, using the file name and encryption flag from
 * LocalDataKeys. Awake registers the first instance as the shared I, reads the version number,
 * then loads every kind, and a kind with no file gets fresh defaults instead. Load repairs null or
 * out-of-range fields after reading, and for ranking and module-card data writes the repaired
 * object straight back. Callers change the public data fields and then call Save with the matching
 * kind to keep them.
 */
using System.Collections.Generic;
using UnityEngine;

// =============================
// ローカルデータ保存
// =============================
public class LocalDataMgr : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; later instances remove their own component and leave this unchanged.
	/// </summary>
	public static LocalDataMgr I { get; private set; }
	/// <summary>
	/// Holds the value read from the VERSION_NO file, or 0 when that file does not exist; Awake
	/// compares it with m_CurrentVersionNo.
	/// </summary>
	private int m_VersionNo;
	public int m_CurrentVersionNo = 1;

	public RankingData m_RankingData = new RankingData();               //ハイスコアデータ
	public GameData m_GameData = new GameData();                        //ゲームデータ(主にコンフィグ専用データ)
	public UpgradeData m_UpgradeData = new UpgradeData();				//アップグレードデータ
	public TutorialData m_TutorialData = new TutorialData();            //チュートリアル表示データ
	public HavePaletteData m_HavePaletteData = new HavePaletteData();	//所持パレットデータ
	public ModuleCardData m_ModuleCardData = new ModuleCardData();      //モジュールカードデータ

	private void Awake()
	{
		if (I != null)
		{
			// Destroy(this) removes only this component, not its GameObject.
			Destroy(this);
			return;
		}
		I = this;

		//まずはバージョンNoだけ読み込み、初回の起動かで各処理を分ける
		Load(LOCAL_DATA.VERSION_NO);

		// Either outcome of this comparison runs LoadAll, which reads VERSION_NO again along with
		// every other kind.
		if (m_VersionNo != m_CurrentVersionNo)
		{
			LoadAll();
		}
		else
		{
			LoadAll();
		}
	}

	/// <summary>
	/// Serializes the field matching _type under that kind's file name and encryption flag; NONE or
	/// an unlisted kind only logs an error and writes nothing.
	/// </summary>
	public void Save(LOCAL_DATA _type)
	{
		switch (_type)
		{
			case LOCAL_DATA.NONE:
			default:
				Debug.LogError("データタイプが範囲外です！");
				break;
			case LOCAL_DATA.VERSION_NO:
				//ローカルに記録
				LocalSaveData.SaveLocalData<int>(m_VersionNo, LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);
				break;
			case LOCAL_DATA.RankingData:
				//ローカルに記録
				LocalSaveData.SaveLocalData<RankingData>(m_RankingData, LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);
				break;
			case LOCAL_DATA.GameData:
				//ローカルに記録
				LocalSaveData.SaveLocalData<GameData>(m_GameData, LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);
				break;
			case LOCAL_DATA.UpgradeData:
				//ローカルに記録
				LocalSaveData.SaveLocalData<UpgradeData>(m_UpgradeData, LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);
				break;
			case LOCAL_DATA.TutorialData:
				//ローカルに記録
				LocalSaveData.SaveLocalData<TutorialData>(m_TutorialData, LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);
				break;
			case LOCAL_DATA.HavePaletteData:
				//ローカルに記録
				LocalSaveData.SaveLocalData<HavePaletteData>(m_HavePaletteData, LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);
				break;
			case LOCAL_DATA.ModuleCardData:
				LocalSaveData.SaveLocalData<ModuleCardData>(m_ModuleCardData, LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);
				break;
		}
	}
	/// <summary>
	/// With no file, the field is reset through ResetData and nothing is written, so the file
	/// appears only after a later Save. Otherwise the stored object replaces the field, and the
	/// checks below fill null lists or sub-objects and replace invalid values so callers can use
	/// them without null checks.
	/// </summary>
	private void Load(LOCAL_DATA _type)
	{
		if (LocalSaveData.IsExistFile(LocalDataKeys[_type].FileName) == false)
		{
			Debug.Log("データがありません。初期値を使用します:" + LocalDataKeys[_type].FileName);
			ResetData(_type);
			return;
		}

		switch (_type)
		{
			case LOCAL_DATA.NONE:
			default:
				Debug.LogError("データタイプが範囲外です！");
				throw new System.NullReferenceException();
			case LOCAL_DATA.VERSION_NO:
				m_VersionNo = LocalSaveData.LoadLocalData<int>(LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);
				break;
			case LOCAL_DATA.RankingData:
				m_RankingData = LocalSaveData.LoadLocalData<RankingData>(LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);

				//旧スコアが記録されていたら新スコアに移行
				if (m_RankingData.Highscore > 0)
				{
					m_RankingData.ConvertNewScore();
				}

				//ハイスコアが0の場合はランキングに不適切な値が記録されないように対策
				if (m_RankingData.NewTerraHighScoreTime <= 0.0f)
					m_RankingData.NewTerraHighScoreTime = 999.0f;

				// A time of 0 or less becomes 999; RankingUtility reports these times multiplied
				// by 100, so such a record goes out as 99900 instead of 0.
				if (m_RankingData.NewTerraLongHighScoreTime <= 0.0f)
					m_RankingData.NewTerraLongHighScoreTime = 999.0f;

				//デュエスコア
				if (m_RankingData.m_DuelRating <= 0)
					m_RankingData.m_DuelRating = 1500;

				// Writes the converted and defaulted values back, so the file holds the repaired
				// times and rating from now on.
				Save(LOCAL_DATA.RankingData);
				break;
			case LOCAL_DATA.GameData:
				m_GameData = LocalSaveData.LoadLocalData<GameData>(LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);

				//船種類解禁ランク
				if (m_GameData.m_ShipUnlockLv <= 0)
				{
					// The unlock level is raised to 1 in memory only, because GameData is not
					// saved in this branch.
					m_GameData.m_ShipUnlockLv = 1;
				}

				//配送武器リスト
				if (m_GameData.m_DeliveryWeaponsList == null)
				{
					m_GameData.m_DeliveryWeaponsList = new List<int>();
				}
				break;
			case LOCAL_DATA.UpgradeData:
				m_UpgradeData = LocalSaveData.LoadLocalData<UpgradeData>(LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);
				// Each weapon entry the file left null gets a new UpgradeWeaponData so later code
				// can read every entry; unlike ranking data, this repair is not saved here.
				if (m_UpgradeData.m_MissileData == null)
				{
					m_UpgradeData.m_MissileData = new UpgradeWeaponData();
				}
				if (m_UpgradeData.m_BouncyShotData == null)
				{
					m_UpgradeData.m_BouncyShotData = new UpgradeWeaponData();
				}
				if (m_UpgradeData.m_ArmorData == null)
				{
					m_UpgradeData.m_ArmorData = new UpgradeWeaponData();
				}
				if (m_UpgradeData.m_MiniFighter == null)
				{
					m_UpgradeData.m_MiniFighter = new UpgradeWeaponData();
				}
				if (m_UpgradeData.m_Cannon == null)
				{
					m_UpgradeData.m_Cannon = new UpgradeWeaponData();
				}
				if (m_UpgradeData.m_Taser == null)
				{
					m_UpgradeData.m_Taser = new UpgradeWeaponData();
				}
				if (m_UpgradeData.m_Gatling == null)
				{
					m_UpgradeData.m_Gatling = new UpgradeWeaponData();
				}
				if (m_UpgradeData.m_Saw == null)
				{
					m_UpgradeData.m_Saw = new UpgradeWeaponData();
				}
				break;
			case LOCAL_DATA.TutorialData:
				m_TutorialData = LocalSaveData.LoadLocalData<TutorialData>(LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);
				break;
			case LOCAL_DATA.HavePaletteData:
				m_HavePaletteData = LocalSaveData.LoadLocalData<HavePaletteData>(LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);
				break;
			case LOCAL_DATA.ModuleCardData:
				m_ModuleCardData = LocalSaveData.LoadLocalData<ModuleCardData>(LocalDataKeys[_type].IsCrypt, LocalDataKeys[_type].FileName);

				//万が一、リストがnullだった場合は、空のリストを作っておく
				if (m_ModuleCardData.m_HaveModuleCard == null)
				{
					m_ModuleCardData.m_HaveModuleCard = new List<ModuleCard>();
				}
				if (m_ModuleCardData.m_SettingModuleList == null)
				{
					m_ModuleCardData.m_SettingModuleList = new List<int>();
				}
				if (m_ModuleCardData.m_SettingActiveModuleList == null)
				{
					m_ModuleCardData.m_SettingActiveModuleList = new List<int>();
				}
				//セット枠を管理するリストをセット
				if (m_ModuleCardData.m_SettingModuleList01 == null)
				{
					m_ModuleCardData.m_SettingModuleList01 = new List<int>();
				}
				if (m_ModuleCardData.m_SettingActiveModuleList01 == null)
				{
					m_ModuleCardData.m_SettingActiveModuleList01 = new List<int>();
				}

				// Once the null lists are replaced with empty ones, the data is written back at
				// once.
				Save(LOCAL_DATA.ModuleCardData);
				break;
		}
	}

	/// <summary>
	/// Replaces one field with a new default object and touches no files; VERSION_NO becomes 0,
	/// which differs from the initial m_CurrentVersionNo of 1.
	/// </summary>
	private void ResetData(LOCAL_DATA _data)
	{
		switch (_data)
		{
			case LOCAL_DATA.NONE:
			default:
				break;
			case LOCAL_DATA.VERSION_NO:
				m_VersionNo = 0;
				break;
			case LOCAL_DATA.RankingData:
				m_RankingData = new RankingData();
				break;
			case LOCAL_DATA.GameData:
				m_GameData = new GameData();
				// Only this reset path creates m_SelectedMusicList; Load keeps whatever the file
				// held for it.
				m_GameData.m_SelectedMusicList = new List<int>();
				break;
			case LOCAL_DATA.UpgradeData:
				m_UpgradeData = new UpgradeData();
				break;
			case LOCAL_DATA.TutorialData:
				m_TutorialData = new TutorialData();
				break;
			case LOCAL_DATA.HavePaletteData:
				m_HavePaletteData = new HavePaletteData();
				break;
			case LOCAL_DATA.ModuleCardData:
				m_ModuleCardData = new ModuleCardData();
				break;
		}
	}

	/// <summary>
	/// Deletes every file except the version number, then reloads; with the files gone each Load
	/// falls back to ResetData, so all data except the version returns to defaults.
	/// </summary>
	public void DeleteAllLocalData()
	{
		// Walks enum values from 0 to one less than the number of LocalDataKeys entries, so it
		// relies on the keyed kinds having exactly those numeric values.
		for (LOCAL_DATA i = 0; i < (LOCAL_DATA)LocalDataKeys.Count; i++)
		{
			if (i != LOCAL_DATA.VERSION_NO)
				LocalSaveData.DeleteLocalData(LocalDataKeys[i].FileName);
		}
		LoadAll();
	}

    /// <summary>
    /// Deletes one kind's file and resets its field; unlike DeleteAllLocalData it does not exclude
    /// VERSION_NO.
    /// </summary>
    public void DeleteLocalData(LOCAL_DATA _data)
    {
        LocalSaveData.DeleteLocalData(LocalDataKeys[_data].FileName);
        ResetData(_data);
    }

	//全部のデータを読み込む
	private void LoadAll()
	{
		for (LOCAL_DATA i = 0; i < (LOCAL_DATA)LocalDataKeys.Count; i++)
		{
			Load(i);
		}
	}

    /// <summary>
    /// Public way to reload a single kind, including the repairs and write-backs that Load
    /// performs.
    /// </summary>
    public void LoadData(LOCAL_DATA _data)
    {
        Load(_data);
    }

    //データの種類と、それに対応するキーのリスト
    private struct DATA_STRUCT
    {
        public string FileName;
        /// <summary>
        /// Passed as the encryption flag to both saving and loading of the kind; each entry in
        /// LocalDataKeys sets it to true.
        /// </summary>
        public bool IsCrypt;
        public DATA_STRUCT(string _key, bool _isCrypt)
        {
            FileName = _key;
            IsCrypt = _isCrypt;
        }
    }
    //データの種類と、それに対応するキーのリスト
    private static Dictionary<LOCAL_DATA, DATA_STRUCT> LocalDataKeys = new Dictionary<LOCAL_DATA, DATA_STRUCT>(new DataTypeCompare()){
		{ LOCAL_DATA.VERSION_NO,		new DATA_STRUCT("VERSION_NO", true)},
		{ LOCAL_DATA.RankingData,		new DATA_STRUCT("RANKING_DATA", true)},
		{ LOCAL_DATA.GameData,			new DATA_STRUCT("GAME_DATA", true)},
		{ LOCAL_DATA.UpgradeData,		new DATA_STRUCT("UPGRADE_DATA", true)},
		{ LOCAL_DATA.TutorialData,		new DATA_STRUCT("TUTORIAL_DATA", true)},
		{ LOCAL_DATA.HavePaletteData,	new DATA_STRUCT("HAVE_PALETTE_DATA", true)},
        { LOCAL_DATA.ModuleCardData,    new DATA_STRUCT("MODULE_CARD_DATA", true)},
    };
}
