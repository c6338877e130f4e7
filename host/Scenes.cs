using UnityEngine;
using UnityEngine.EventSystems;
using Root = UnityEngine.StandIn.Root;

/// <summary>
/// The game's scenes as the start program and the tests build them: each scene's root objects
/// and the components on them. The scene files themselves are not here; their inspector content
/// is the engine stand-in's blank placeholders, laid out by Layout.
/// </summary>
public static class Scenes
{
    /// <summary>The boot scene, which holds LoadStart.</summary>
    public const string Boot = "Scene_Boot";

    /// <summary>
    /// Each RegisterScene call takes the scene name first and then its roots in order. The same
    /// root name, such as UiMainPlayerLog or EventSystem, can appear in more than one scene because
    /// each registration lists its own roots.
    /// </summary>
    public static void Register()
    {
        // Subscribed ahead of the registrations and the first load, so the boot scene is filled
        // too; Layout.Fill receives the scene's name and its root objects.
        StandIn.SceneBuilt += Layout.Fill;
        StandIn.RegisterScene(Boot, new Root("LoadStart", typeof(LoadStart)));

        // GameArchive keeps its object across scenes, so the managers every scene uses sit on it.
        StandIn.RegisterScene(CommonDefine.GetSceneString(SCENE.GameStart),
            new Root("GameArchive", typeof(GameArchive), typeof(LocalDataMgr), typeof(SceneSelecter),
                typeof(SoundMgr), typeof(SoundMaster), typeof(CommonDialog), typeof(MasterData),
                typeof(UpgradeMaster), typeof(ModuleCardMaster),
                typeof(AdmobBanner), typeof(AdMobReward), typeof(AdMobInterstitial)),
            new Root("GameStart", typeof(GameStart)));

        // When Layout's name check picks FillDock, it looks up DockFlow, SettingUI,
        // PlayerControlerDock, UiDockDebug, UiTutoDock, TipsMessage and UiMainPlayerLog among
        // these roots, so dropping any of them makes that step fail.
        StandIn.RegisterScene(CommonDefine.GetSceneString(SCENE.Dock),
            new Root("DockFlow", typeof(DockFlow)),
            new Root("UiMainPlayerLog", typeof(UiMainPlayerLog)),
            new Root("TipsMessage", typeof(TipsMessage)),
            new Root("UiRandomSupport", typeof(UiRandomSupport)),
            new Root("UiUpgrade", typeof(UiUpgrade)),
            new Root("UiSelectPalette", typeof(UiSelectPalette)),
            new Root("UiModuleCard", typeof(UiModuleCard)),
            new Root("UiDeliveryWeapon", typeof(UiDeliveryWeapon)),
            new Root("UiDuelPrepare", typeof(UiDuelPrepare)),
            new Root("UiPurchase", typeof(UiPurchase)),
            new Root("UiSelectDifficulty", typeof(UiSelectDifficulty)),
            new Root("UiTutoDock", typeof(UiTutoDock)),
            new Root("SettingUI", typeof(SettingUI)),
            new Root("UiDockDebug", typeof(UiDockDebug)),
            new Root("PlayerControlerDock", typeof(PlayerControlerDock)),
            new Root("GiftObj", typeof(GiftObj)),
            new Root("DockGarage", typeof(DockGarage)),
            new Root("RandomSupportObj", typeof(RandomSupportObj)),
            new Root("DockObjSensor", typeof(DockObjSensor)),
            new Root("DockObjModuleCard", typeof(DockObjModuleCard)),
            new Root("DockObjSelectPalette", typeof(DockObjSelectPalette)),
            new Root("DockObjDeliveryWeapon", typeof(DockObjDeliveryWeapon)),
            new Root("DockObjWarpHole", typeof(DockObjWarpHole), typeof(UnlockWarp)),
            new Root("DockObjWarpZone", typeof(DockObjWarpZone), typeof(UnlockZone)),
            new Root("DockObjVoyage", typeof(DockObjVoyage)),
            new Root("DockObjTerra", typeof(DockObjTerra)),
            new Root("DockObjBattle", typeof(DockObjBattle)),
            new Root("EventSystem", typeof(EventSystem)));

        // The camera root carries the MainCamera tag, which Unity's Camera.main looks for.
        // FillMain reads MainManager, MainBinder, StageMgr, EffectMgr, PlayerControler, UiResult,
        // UiMainTutorial, UiMainDebug, UiMainPlayerLog and MultiTouchReciever from these roots,
        // and Fill gives UiUpgradeModule three buttons.
        StandIn.RegisterScene(CommonDefine.GetSceneString(SCENE.Main),
            new Root("Main Camera", typeof(Camera), typeof(MainCameraAct)) { Tag = "MainCamera" },
            new Root("MainFlow", typeof(MainFlow)),
            new Root("MainManager", typeof(MainManager)),
            new Root("MainBinder", typeof(MainBinder)),
            new Root("StageMgr", typeof(StageMgr)),
            new Root("EnemyMgr", typeof(EnemyMgr)),
            new Root("BuffMgr", typeof(BuffMgr)),
            new Root("EffectMgr", typeof(EffectMgr)),
            new Root("EnemyItem", typeof(EnemyItem)),
            new Root("PlayerControler", typeof(PlayerControler)),
            new Root("UiMainPlayerLog", typeof(UiMainPlayerLog)),
            new Root("UiUpgradeModule", typeof(UiUpgradeModule)),
            new Root("UiPause", typeof(UiPause)),
            new Root("UiResurrection", typeof(UiResurrection)),
            new Root("UiResult", typeof(UiResult)),
            new Root("UiMainTutorial", typeof(UiMainTutorial)),
            new Root("UiMainDebug", typeof(UiMainDebug)),
            new Root("MultiBattleMgr", typeof(MultiBattleMgr), typeof(PhotonView)),
            new Root("MultiCoopMgr", typeof(MultiCoopMgr), typeof(PhotonView)),
            new Root("MultiTouchReciever", typeof(MultiTouchReciever)),
            new Root("EventSystem", typeof(EventSystem)));
    }
}
