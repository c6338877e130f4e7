/*
 * Checks that LocalDataMgr's saved data survives a restart: values are changed, saved per
 * LOCAL_DATA type, and the game restarted in the same folder with World.StartIn so the loaded
 * values can be compared. Snapshot turns all six saved data objects into one JSON string to
 * compare before and after. Other tests cover the repairs made when loading odd values and the
 * fallback to defaults for damaged or deleted files.
 */
using System.IO;
using System.Text.Json;
using Xunit;

public class SaveDataTests
{
    /// <summary>
    /// The file names in the save folder, one for each LOCAL_DATA type checked here.
    /// </summary>
    static readonly string[] s_Files = { "VERSION_NO", "RANKING_DATA", "GAME_DATA", "UPGRADE_DATA", "TUTORIAL_DATA", "HAVE_PALETTE_DATA", "MODULE_CARD_DATA" };

    static string Snapshot(LocalDataMgr data)
    {
        // System.Text.Json skips fields unless IncludeFields is set, so without it the m_ fields
        // would be missing from the snapshot.
        var options = new JsonSerializerOptions { IncludeFields = true };
        return JsonSerializer.Serialize(new object[] { data.m_RankingData, data.m_GameData, data.m_UpgradeData,
            data.m_TutorialData, data.m_HavePaletteData, data.m_ModuleCardData }, options);
    }

    [Fact]
    public void SavedDataIsWrittenEncryptedAndReadBackEqualOnAFreshStart()
    {
        // StartIn returns the save folder, which the restart below reuses.
        string folder = World.StartIn(SCENE.GameStart);
        var data = LocalDataMgr.I;
        data.m_RankingData.NewHighscore = 123456;
        data.m_RankingData.m_DuelRating = 1620;
        data.m_GameData.m_Cash = 4321;
        data.m_GameData.m_DeliveryWeaponsList.Add(3);
        data.m_UpgradeData.m_LaserData.Value01Lv = 4;
        data.m_TutorialData.m_TutoDock = true;
        data.m_HavePaletteData.m_HavePalette.Add(2);
        data.m_ModuleCardData.m_HaveModuleCard.Add(new ModuleCard { ListId = 1, ModuleCardTypeNo = 5, WeaponNo = 2 });
        data.m_ModuleCardData.m_SettingModuleList.Add(1);
        string saved = Snapshot(data);
        // Saves every type from VERSION_NO up to NUM, so each file in s_Files is written.
        for (var type = LOCAL_DATA.VERSION_NO; type < LOCAL_DATA.NUM; type++) data.Save(type);

        foreach (string name in s_Files)
        {
            byte[] bytes = File.ReadAllBytes(Path.Combine(folder, name));
            // None of the files parses as JSON, so the data is not stored as plain JSON text.
            Assert.ThrowsAny<System.Exception>(() => JsonDocument.Parse(bytes));
        }
        // Restarting in the same folder loads the files back; the snapshot must match the one
        // taken before saving.
        World.StartIn(SCENE.GameStart, folder: folder);
        Assert.Equal(saved, Snapshot(LocalDataMgr.I));
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void LoadRepairsZeroTimesZeroRatingOldScoresAndMissingLists()
    {
        string folder = World.StartIn(SCENE.GameStart);
        var data = LocalDataMgr.I;
        data.m_RankingData = new RankingData { NewTerraHighScoreTime = 0, NewTerraLongHighScoreTime = 0, m_DuelRating = 0, Highscore = 300 };
        data.m_GameData.m_ShipUnlockLv = 0;
        data.m_GameData.m_DeliveryWeaponsList = null;
        data.m_UpgradeData.m_Saw = null;
        data.m_ModuleCardData = new ModuleCardData { m_HaveModuleCard = null, m_SettingModuleList = null,
            m_SettingActiveModuleList = null, m_SettingModuleList01 = null, m_SettingActiveModuleList01 = null };
        // Saves from RankingData on, leaving the version file as written at startup.
        for (var type = LOCAL_DATA.RankingData; type < LOCAL_DATA.NUM; type++) data.Save(type);

        World.StartIn(SCENE.GameStart, folder: folder);
        data = LocalDataMgr.I;
        // Zero times load as 999, a zero rating as 1500, the old Highscore 300 as NewHighscore
        // 100, and an unlock level 0 as 1.
        Assert.Equal(999f, data.m_RankingData.NewTerraHighScoreTime);
        Assert.Equal(999f, data.m_RankingData.NewTerraLongHighScoreTime);
        Assert.Equal(1500, data.m_RankingData.m_DuelRating);
        Assert.Equal(100, data.m_RankingData.NewHighscore);
        Assert.Equal(1, data.m_GameData.m_ShipUnlockLv);
        Assert.Empty(data.m_GameData.m_DeliveryWeaponsList);
        Assert.NotNull(data.m_UpgradeData.m_Saw);
        Assert.Empty(data.m_ModuleCardData.m_HaveModuleCard);
        Assert.Empty(data.m_ModuleCardData.m_SettingModuleList);
        Assert.Empty(data.m_ModuleCardData.m_SettingActiveModuleList);
        Assert.Empty(data.m_ModuleCardData.m_SettingModuleList01);
        Assert.Empty(data.m_ModuleCardData.m_SettingActiveModuleList01);

        // Reading the file directly shows the repaired ranking and module lists were written back:
        // Highscore is now 0 and the rating 1500.
        var written = LocalSaveData.LoadLocalData<RankingData>(true, "RANKING_DATA");
        Assert.Equal(0, written.Highscore);
        Assert.Equal(1500, written.m_DuelRating);
        Assert.NotNull(LocalSaveData.LoadLocalData<ModuleCardData>(true, "MODULE_CARD_DATA").m_SettingModuleList01);
    }

    [Fact]
    public void DamagedOrDeletedFilesGiveTheDefaults()
    {
        string folder = World.StartIn(SCENE.GameStart);
        var data = LocalDataMgr.I;
        data.m_GameData.m_Cash = 1;
        data.m_HavePaletteData.m_HavePalette.Add(3);
        data.Save(LOCAL_DATA.GameData);
        data.Save(LOCAL_DATA.HavePaletteData);
        // Three bytes replace the saved GameData so it cannot be read.
        File.WriteAllBytes(Path.Combine(folder, "GAME_DATA"), new byte[] { 1, 2, 3 });

        World.StartIn(SCENE.GameStart, folder: folder);
        // The damaged GameData falls back to a new GameData's cash, while the untouched palette
        // file still loads as [3].
        Assert.Equal(new GameData().m_Cash, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.Equal(new[] { 3 }, LocalDataMgr.I.m_HavePaletteData.m_HavePalette);

        // DeleteAllLocalData clears the data in memory and removes the files.
        LocalDataMgr.I.DeleteAllLocalData();
        Assert.Empty(LocalDataMgr.I.m_HavePaletteData.m_HavePalette);
        Assert.False(File.Exists(Path.Combine(folder, "HAVE_PALETTE_DATA")));
    }
}
