/*
 * Drives the dock scene through its shops and checks cash, saved data and on-screen text after
 * each action. Each test starts a dock session with World.StartInDock. Its callback receives a
 * scene name, so a test can seed LocalDataMgr data only when "Scene_Dock" loads. The tests then
 * touch dock objects or call UI handlers, advance frames or seconds so ads and panels finish, and
 * read private fields through World.Get. A fresh save is expected to hold 15000 cash. Tests that
 * keep the returned folder restart from it to prove their changes were written, and most end by
 * requiring World.Errors() to be empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DockShopTests
{
    [Fact]
    public void RentingAGarageShipTakesItsCostAndSetsTheShip()
    {
        World.StartInDock();
        // The first rental garage is read from DockFlow's private array, and the assertions below
        // price its rental as SHIP_TYPE.Single.
        var garage = World.Get<DockGarage[]>(DockFlow.I, "m_SelectRentalGarage")[0];
        // SetGarage is called with no argument and then with 1, and one frame passes before every
        // entry of the ship sprite list must be non-null.
        garage.SetGarage();
        garage.SetGarage(1);
        World.Frames(1);
        Assert.DoesNotContain(World.Get<List<SpriteRenderer>>(garage, "m_ShipSpriteList"), s => s == null);

        // Touching the garage rents it. Cash drops from 15000 by GetShipValue(Single), the current
        // ship becomes Single and the rental counter lands at 2 or 3.
        World.Touch(garage);

        Assert.Equal(15000 - CommonDefine.GetShipValue(SHIP_TYPE.Single), LocalDataMgr.I.m_GameData.m_Cash);
        Assert.Equal(SHIP_TYPE.Single, GameArchive.I.CurrentShipType);
        Assert.InRange(LocalDataMgr.I.m_GameData.m_RentalShipRemain, 2, 3);
        // The ship label only has to start with the type name, so any suffix the dock adds is
        // allowed.
        Assert.StartsWith(CommonDefine.GetShipTypeName(SHIP_TYPE.Single), World.Get<Text>(DockFlow.I, "m_ShipNameTextMesh").text);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void RentingWithTooLittleCashIsRefusedAndChangesNothing()
    {
        World.StartInDock((name, roots) =>
        {
            // Cash is cut to 100 as the dock loads, below the rental price, so the touch must
            // leave cash, ship type and rental counter at their starting values.
            if (name == "Scene_Dock") LocalDataMgr.I.m_GameData.m_Cash = 100;
        });

        World.Touch(World.Get<DockGarage[]>(DockFlow.I, "m_SelectRentalGarage")[0]);

        Assert.Equal(100, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.Equal(SHIP_TYPE.None, GameArchive.I.CurrentShipType);
        Assert.Equal(0, LocalDataMgr.I.m_GameData.m_RentalShipRemain);
    }

    [Fact]
    public void ADueGiftPaysAfterTheRewardedAdAndIsClearedAndSaved()
    {
        string folder = World.StartInDock((name, roots) =>
        {
            if (name == "Scene_Dock") LocalDataMgr.I.m_GameData.m_HaveGift = true;
        });

        // Touching the gift starts the rewarded ad, and cash stays at 15000 until the ad completes
        // a few frames later.
        World.Touch(GiftObj.I);
        Assert.Equal(15000, LocalDataMgr.I.m_GameData.m_Cash);
        World.Frames(5);

        Assert.Equal(15000 + 4000, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.True(DockFlow.I.IsCurrentState(DockFlow.State.Wait));
        // The gift is re-armed by hand and its video callback fired again, and the test expects no
        // second payment, so cash stays at 15000 + 4000.
        GiftObj.I.SetGift(true, CommonDefine.GIFT_VALUE);
        World.Touch(GiftObj.I);
        GiftObj.I.AfterWatchedVideo();
        Assert.Equal(15000 + 4000, LocalDataMgr.I.m_GameData.m_Cash);
        // Restarting from the saved folder shows what was written: gift flag cleared, one gift
        // counted and 19000 cash.
        World.StartIn(SCENE.GameStart, folder: folder);
        Assert.False(LocalDataMgr.I.m_GameData.m_HaveGift);
        Assert.Equal(1, LocalDataMgr.I.m_GameData.m_CountGift);
        Assert.Equal(19000, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void WithNoAdsTheGiftPaysAtOnceAndCashStopsAtItsMaximum()
    {
        World.StartInDock((name, roots) =>
        {
            if (name != "Scene_Dock") return;
            LocalDataMgr.I.m_GameData.m_HaveGift = true;
            // Cash starts 1000 under CASH_MAX, so adding the gift (4000 in the test above) would
            // overshoot, and the assertion expects cash clamped at CASH_MAX.
            LocalDataMgr.I.m_GameData.m_Cash = CommonDefine.CASH_MAX - 1000;
        });
        // With no-ads bought, the touch pays at once, with no frames advanced for an ad.
        GameArchive.I.PurchaseNoAds();

        World.Touch(GiftObj.I);

        Assert.Equal(CommonDefine.CASH_MAX, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.False(LocalDataMgr.I.m_GameData.m_HaveGift);
    }

    [Fact]
    public void RandomSupportIsSetAndShownAfterTheRewardedAd()
    {
        World.StartInDock();
        World.Touch(World.Find<RandomSupportObj>());
        // One second lets the support panel open before its watch button is pressed.
        World.Seconds(1f);

        UiRandomSupport.I.PushWatch();
        World.Frames(5);

        Assert.NotEqual(RANDOM_SUPPORT.None, GameArchive.I.CurrentSupport);
        // The expected text comes from GetRandomSupportLog, so the panel label and the result
        // message must both match whichever support was drawn.
        string support = CommonDefine.GetRandomSupportLog();
        Assert.Equal(support, World.Get<Text>(UiRandomSupport.I, "m_SupportText").text);
        var result = World.Get<Text>(UiRandomSupport.I, "m_ResultText");
        Assert.True(result.gameObject.activeSelf);
        Assert.StartsWith("Attached " + support + " module to your ship!", result.text);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void DeliveredWeaponsBoughtOrWonByAdStartTheNextRun()
    {
        World.StartInDock((name, roots) =>
        {
            // Each weapon prefab is replaced with one named "Delivered" + index. Instances spawned
            // in the next run can then be matched to delivered weapon numbers by their "(Clone)"
            // names.
            if (name != "Scene_Main") return;
            var prefabs = World.Get<GameObject[]>(World.Find<StageMgr>(roots), "m_WeaponPrefab");
            for (int i = 0; i < prefabs.Length; i++) prefabs[i] = Layout.Prefab("Delivered" + i);
        });
        World.Touch(World.Find<DockObjDeliveryWeapon>());
        World.Seconds(1f);

        UiDeliveryWeapon.I.BuyDeliveryWeapon();
        // One bought weapon costs 250 and adds one entry to the delivery list.
        Assert.Equal(15000 - 250, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.Single(LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList);
        // After the ad, the list must be full at DELIVERY_WEAPON_MAX, and a further buy must leave
        // cash at 15000 - 250.
        UiDeliveryWeapon.I.PushWatch();
        World.Frames(5);
        UiDeliveryWeapon.I.BuyDeliveryWeapon();
        Assert.Equal(15000 - 250, LocalDataMgr.I.m_GameData.m_Cash);
        var delivered = LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList.ToArray();
        Assert.Equal(CommonDefine.DELIVERY_WEAPON_MAX, delivered.Length);

        // Loading the main scene and waiting 4 seconds must spawn every delivered weapon under
        // m_WeaponParent and leave the delivery list empty.
        World.Load(SCENE.Main);
        World.Seconds(4f);

        var spawned = new List<string>();
        foreach (Transform t in StageMgr.I.m_WeaponParent) spawned.Add(t.name);
        foreach (int w in delivered) Assert.Contains("Delivered" + w + "(Clone)", spawned);
        Assert.Empty(LocalDataMgr.I.m_GameData.m_DeliveryWeaponsList);
    }

    [Fact]
    public void PurchasePanelShowsWhatIsBoughtAndOnlyACompletedPurchaseBuys()
    {
        string folder = World.StartInDock();
        DockFlow.I.PushPurchaseButton();
        World.Seconds(1f);
        var noAdsSold = World.Get<GameObject>(UiPurchase.I, "m_NoAdsSoldObj");
        var doubleCashSold = World.Get<GameObject>(UiPurchase.I, "m_DoubleCashSoldObj");
        Assert.True(UiPurchase.I.IsCurrentState(UiPurchase.State.Wait));
        Assert.False(noAdsSold.activeSelf || doubleCashSold.activeSelf);

        // A failed purchase must change neither purchase flag nor either sold marker.
        UiPurchase.I.FailedPurchase();
        Assert.False(GameArchive.I.IsNoAds || GameArchive.I.IsDoubleCash);
        Assert.False(noAdsSold.activeSelf || doubleCashSold.activeSelf);

        // Completing both purchases shows both sold markers, and the banner stays hidden, even
        // after changing back to the dock.
        UiPurchase.I.CompleteNoAds();
        UiPurchase.I.CompleteDoubleCash();
        Assert.True(noAdsSold.activeSelf && doubleCashSold.activeSelf);
        Assert.False(AdmobBanner.I.IsShown);
        SceneSelecter.I.ChangeScene(SCENE.Dock);
        World.Seconds(2f);
        Assert.Equal("Scene_Dock", SceneManager.GetActiveScene().name);
        Assert.False(AdmobBanner.I.IsShown);

        // A restart from the saved folder keeps both purchases. The no-ads marker shows and the
        // double-cash panel no longer accepts input.
        World.StartInDock(folder: folder);
        Assert.True(GameArchive.I.IsNoAds && GameArchive.I.IsDoubleCash);
        DockFlow.I.PushPurchaseButton();
        World.Seconds(1f);
        Assert.True(World.Get<GameObject>(UiPurchase.I, "m_NoAdsSoldObj").activeSelf);
        Assert.False(World.Get<CanvasGroup>(UiPurchase.I, "m_DoubleCashCanvasG").interactable);
        Assert.Equal("", World.Errors());
    }
}
