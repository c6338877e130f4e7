/*
 * Exercises the dock's module card panel (buying, selling, equipping into two card sets, and the
 * buy and equip limits) and the palette shop. Setup runs inside the StartInDock callback. Cards
 * replaces two card-master entries when "Scene_GameStart" loads, and on "Scene_Dock" it skips the
 * card tutorial and sets the button template. It returns true only then, so each test seeds its
 * cards and cash at that moment. Tests open the panel with OpenCards, find card buttons by list id
 * with Button, and read persisted state through SavedCards or LocalSaveData rather than the
 * in-memory data.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModuleCardTests
{
    [Fact]
    public void CardsAreFreeUpToTheTenthThenCostCashAndSellForCash()
    {
        World.StartInDock((name, roots) =>
        {
            // With LastListId at 9, the next two bought cards take ids 10 and 11.
            if (Cards(name)) LocalDataMgr.I.m_ModuleCardData.LastListId = 9;
        });
        OpenCards();
        // The first buy (card 10) is free, so cash stays 15000, and the next buy (card 11) costs
        // 8000.
        UiModuleCard.I.PushBuyButton();
        Assert.Equal(15000, LocalDataMgr.I.m_GameData.m_Cash);
        UiModuleCard.I.ClosePanel();
        UiModuleCard.I.PushBuyButton();
        Assert.Equal(15000 - 8000, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.Equal(new[] { 10, 11 }, SavedCards().m_HaveModuleCard.Select(c => c.ListId).OrderBy(id => id));

        UiModuleCard.I.ClosePanel();
        // One frame lets the closed panel rebuild its buttons before card 10's button is looked
        // up.
        World.Frames(1);
        UiModuleCard.I.PushModuleCard(Button(10));
        UiModuleCard.I.PushSell();
        UiModuleCard.I.PushSellOk();
        // Selling card 10 pays 800, read back from the saved game data: 15000 - 8000 + 800 = 7800.
        Assert.Equal(15000 - 8000 + 800, LocalSaveData.LoadLocalData<GameData>(true, "GAME_DATA").m_Cash);
        Assert.Equal(new[] { 11 }, SavedCards().m_HaveModuleCard.Select(c => c.ListId));
        Assert.Equal("1", World.Get<Text>(UiModuleCard.I, "m_HaveCardNumText").text);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void PassiveAndActiveCardsEquipAndUnequipInTwoSetsAndAreSaved()
    {
        World.StartInDock((name, roots) =>
        {
            // Card 1 is type 1 (passive) and card 2 is type 2 (active), matching the master
            // entries Cards sets.
            if (Cards(name)) Have(2, 1, 2);
        });
        OpenCards();
        // In set 0, card 1 goes into the passive list. After switching the view to active, card 2
        // goes into the active list.
        UiModuleCard.I.PushModuleCard(Button(1));
        UiModuleCard.I.PushEquip();
        UiModuleCard.I.PushViewActivate();
        UiModuleCard.I.PushModuleCard(Button(2));
        UiModuleCard.I.PushEquip();

        // Set 1 is selected and a frame passes before passive card 1 is equipped there too. Set 0
        // is then reopened and card 1 is taken out of it.
        UiModuleCard.I.PushCardSetButton(1);
        World.Frames(1);
        UiModuleCard.I.PushViewPassive();
        UiModuleCard.I.PushModuleCard(Button(1));
        UiModuleCard.I.PushEquip();
        UiModuleCard.I.PushCardSetButton(0);
        World.Frames(1);
        UiModuleCard.I.PushModuleCard(Button(1));
        UiModuleCard.I.PushUnEquip();

        // The saved lists keep the two sets apart: set 0 holds only active card 2, and set 1 only
        // passive card 1.
        var saved = SavedCards();
        Assert.Empty(saved.m_SettingModuleList);
        Assert.Equal(new[] { 2 }, saved.m_SettingActiveModuleList);
        Assert.Equal(new[] { 1 }, saved.m_SettingModuleList01);
        Assert.Empty(saved.m_SettingActiveModuleList01);
        Assert.Equal("", World.Errors());
    }

    [Fact]
    public void BuyingWithTooLittleCashAndEquippingAFourthPassiveCardAreRefused()
    {
        World.StartInDock((name, roots) =>
        {
            if (!Cards(name)) return;
            // This seeds four passive cards with ids 1 to 4, three already equipped, LastListId 10
            // so the next card is paid, and 7999 cash, one short of the 8000 price.
            Have(10, 1, 1, 1, 1);
            LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList.AddRange(new[] { 1, 2, 3 });
            LocalDataMgr.I.m_GameData.m_Cash = 7999;
        });
        OpenCards();
        UiModuleCard.I.PushBuyButton();
        // The refused buy leaves the panel in Wait with four cards and cash unchanged.
        Assert.True(UiModuleCard.I.IsCurrentState(UiModuleCard.State.Wait));
        Assert.Equal(4, LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Count);
        Assert.Equal(7999, LocalDataMgr.I.m_GameData.m_Cash);

        // Equipping a fourth passive card must leave the passive list at 1, 2, 3.
        UiModuleCard.I.PushModuleCard(Button(4));
        UiModuleCard.I.PushEquip();
        Assert.Equal(new[] { 1, 2, 3 }, LocalDataMgr.I.m_ModuleCardData.m_SettingModuleList);
    }

    [Fact]
    public void BuyingAPaletteTakesItsCostChoosesItAndColoursTheDock()
    {
        // Each palette has a distinct red ground value, so the dock ground's colour shows which
        // palette is applied.
        var palettes = new[]
        {
            new PaletteData { m_GroundColor = new Color(0.1f, 0f, 0f, 1f) },
            new PaletteData { m_GroundColor = new Color(0.2f, 0f, 0f, 1f) },
            new PaletteData { m_GroundColor = new Color(0.3f, 0f, 0f, 1f) },
        };
        PaletteButton standard = null;
        World.StartInDock((name, roots) =>
        {
            // The palettes go into the archive at game start. At dock load palette 0 is already
            // owned and the palette list is built by PaletteButtons.
            if (name == "Scene_GameStart") World.Find<GameArchive>().m_PaletteArray = palettes;
            if (name != "Scene_Dock") return;
            LocalDataMgr.I.m_HavePaletteData.m_HavePalette.Add(0);
            standard = PaletteButtons(World.Find<UiSelectPalette>());
        });
        var ground = World.Get<SpriteRenderer>(DockFlow.I, "m_DockBaseSpriteR");
        World.Touch(World.Find<DockObjSelectPalette>());
        World.Seconds(1f);

        // The buy picks an unowned palette, 1 or 2, costs 4000 and saves the owned list as 0
        // followed by the new number.
        UiSelectPalette.I.PushBuyButton();
        int bought = GameArchive.I.CurrentSelectPalatte;
        Assert.Contains(bought, new[] { 1, 2 });
        Assert.Equal(new[] { 0, bought }, LocalSaveData.LoadLocalData<HavePaletteData>(true, "HAVE_PALETTE_DATA").m_HavePalette);
        Assert.Equal(15000 - 4000, LocalDataMgr.I.m_GameData.m_Cash);
        Assert.Equal(palettes[bought].m_GroundColor, ground.color);

        // The default button carries palette number -1, which returns the ground to palette 0's
        // colour.
        standard.PushThisPalettteButton();
        Assert.Equal(palettes[0].m_GroundColor, ground.color);
        // Single needs exactly one active button with the bought number. Choosing it is saved both
        // to PlayerPrefs and to the game data.
        World.Get<Transform>(UiSelectPalette.I, "m_PaletteButtonParent").GetComponentsInChildren<PaletteButton>()
            .Single(b => World.Get<int>(b, "m_PaletteNo") == bought).PushThisPalettteButton();
        Assert.Equal(palettes[bought].m_GroundColor, ground.color);
        Assert.Equal(bought, PlayerPrefs.GetInt("SELECT_PALETTE", -1));
        Assert.Equal(bought, LocalSaveData.LoadLocalData<GameData>(true, "GAME_DATA").m_CurrentPaletteNo);
        Assert.Equal("", World.Errors());
    }

    // The card master's types 1 (passive) and 2 (active), and the card panel's button template as the scene holds it.
    static bool Cards(string name)
    {
        // At game start, master entries 1 and 2 become a passive and an active card with identical
        // detail text.
        if (name == "Scene_GameStart")
        {
            var master = World.Get<ModuleParam[]>(World.Find<ModuleCardMaster>(), "m_ModuleParams");
            master[1] = new ModuleParam { DetailTextJp = "#nn#", DetailTextEn = "#nn#" };
            master[2] = new ModuleParam { isActiveCard = true, DetailTextJp = "#nn#", DetailTextEn = "#nn#" };
        }
        if (name != "Scene_Dock") return false;
        LocalDataMgr.I.m_TutorialData.m_TutoModuleCard = true;
        // The panel builds its card buttons from this template, which carries an Image and a
        // ModuleCardButton.
        World.Set(World.Find<UiModuleCard>(), "m_ModuleButtonBase", Layout.Prefab("ModuleCardButton", typeof(Image), typeof(ModuleCardButton)));
        return true;
    }

    static void Have(int lastListId, params int[] types)
    {
        // List ids run from 1 to n in the order the types are given. LastListId is set separately,
        // and the next bought card takes lastListId + 1.
        for (int i = 0; i < types.Length; i++)
        {
            LocalDataMgr.I.m_ModuleCardData.m_HaveModuleCard.Add(new ModuleCard { ListId = i + 1, ModuleCardTypeNo = types[i] });
        }
        LocalDataMgr.I.m_ModuleCardData.LastListId = lastListId;
    }

    static void OpenCards()
    {
        World.Touch(World.Find<DockObjModuleCard>());
        World.Seconds(1f);
        Assert.True(UiModuleCard.I.IsCurrentState(UiModuleCard.State.Wait));
    }

    /// <summary>
    /// Single throws unless exactly one button shows that list id.
    /// </summary>
    static ModuleCardButton Button(int listId) =>
        UiModuleCard.I.GetComponentsInChildren<ModuleCardButton>().Single(b => b.m_ModuleCard.ListId == listId);

    static ModuleCardData SavedCards() => LocalSaveData.LoadLocalData<ModuleCardData>(true, "MODULE_CARD_DATA");

    // The palette list as the scene holds it: the default button and the hidden template under the list; returns the default button.
    static PaletteButton PaletteButtons(UiSelectPalette ui)
    {
        var parent = World.Get<Transform>(ui, "m_PaletteButtonParent");
        var standard = World.Get<Transform>(ui, "m_DefaultButtonTransf").gameObject.AddComponent<PaletteButton>();
        World.Set(standard, "m_PaletteNo", -1);
        World.Set(standard, "m_ColorImageArray", new Image[0]);
        // The default button goes under the list parent so it can be pressed like any other
        // palette button.
        standard.transform.SetParent(parent, false);
        var template = World.Get<GameObject>(ui, "m_PaletteButtonBase");
        World.Set(template.AddComponent<PaletteButton>(), "m_ColorImageArray", new[] { template.AddComponent<Image>() });
        template.transform.SetParent(parent, false);
        // The template is deactivated, so GetComponentsInChildren, which skips inactive objects by
        // default, never returns it.
        template.SetActive(false);
        return standard;
    }
}
