using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's shop, weapon and equipment buttons, played by the player program (player/) in
/// a process of its own on a fresh persistent folder, so the account is the seeded one (5000 gold,
/// 200 diamonds, the rifle R1 at level 1) and the game's singletons of this process stay untouched.
/// The one job played in-process (to read a card's selection) forgets the account it loaded.
/// A closed window lingers 20 s before it is destroyed, hence the long waits before a path is used
/// again.
/// </summary>
public class ShopJobTests : IDisposable
{
    readonly string persistent = TestGame.TempFolder("shopjob");

    public void Dispose()
    {
        TestGame.Remove(persistent);
    }

    [Fact]
    public void BuyingAMedkitWithGoldSpendsItsPriceAndPutsTheMedkitInTheBackpack()
    {
        string dump = TestGame.Play(persistent,
            "click MainMenu/base/btn_shop", "wait 30",
            "click Shop/left_tool/btn_item", "wait 5",
            "click Shop/right_tab/scroll/Grid/701/btn_dress", "wait 10",
            "click Buy/Container/btn_yes", "wait 10",
            "dump Shop/top/Sprite/spr_gold",
            "click Shop/top/return", "wait 1300",
            "click MainMenu/base/btn_equipment", "wait 30",
            "click Weapon/btns_left/btn_item", "wait 5",
            "dump Weapon/down_scrollview/down_grid");

        Assert.Matches("spr_gold[^\n]*\n +Label label=\"4900\"", dump);
        Assert.Contains("lbl_name label=\"Medkit * 2\"", dump);
    }

    [Fact]
    public void TheShopOpensAgainAfterAWeaponTypeWasChosen()
    {
        string dump = TestGame.Play(persistent,
            "click MainMenu/base/btn_shop", "wait 30",
            "click Shop/left_tool/btn_weapon", "wait 5",
            "click Shop/grid/2", "wait 5",
            "click Shop/top/return", "wait 1300",
            "click MainMenu/base/btn_shop", "wait 30",
            "click Shop/left_tool/btn_item", "wait 5",
            "dump Shop/right_tab/scroll/Grid/701");

        Assert.Contains("lbl_name label=\"Medkit\"", dump);
    }

    [Fact]
    public void APaidGiftGoesToTheSdkAndStaysUnbought()
    {
        string dump = TestGame.Play(persistent,
            "click MainMenu/base/btn_shop", "wait 30",
            "click Shop/right_tab/scroll/Grid/703/btn_dress", "wait 10",
            "click Buy/Container/btn_yes", "wait 30",
            "click Shop/top/return", "wait 1300",
            "click MainMenu/base/btn_equipment", "wait 30",
            "click Weapon/btns_left/btn_item", "wait 5",
            "dump Weapon/down_scrollview/down_grid");

        // The SDK stand-in answers "not paid": the backpack holds the starter medkit and no cores.
        Assert.Contains("lbl_name label=\"Medkit * 1\"", dump);
        Assert.DoesNotContain("Upgrade core", dump);
    }

    [Fact]
    public void UpgradingTheRifleSpendsItsGoldCostAndRaisesItsLevel()
    {
        string dump = TestGame.Play(persistent,
            "click MainMenu/base/btn_weapon", "wait 30",
            "dump Storage/info/underInfo/price/lbl_num",
            "click Storage/info/underInfo/afterBuy/levelup/Ubtn_noob", "wait 10",
            "dump Storage/show_item/lbl_levelup",
            "dump Storage/top/Sprite/spr_gold",
            "dump Storage/info/underInfo/price/lbl_num");

        // Level 1 -> 2 costs 100 gold (WeaponLvupCost 1); level 2 -> 3 then asks 150.
        Assert.Matches("lbl_num label=\"100\"(.|\n)*lbl_levelup label=\"Lv.2\"", dump);
        Assert.Matches("spr_gold[^\n]*\n +Label label=\"4900\"", dump);
        Assert.Matches("lbl_levelup label=\"Lv.2\"(.|\n)*lbl_num label=\"150\"", dump);
    }

    [Fact]
    public void EquippingABoughtShotgunMakesItTheCarriedHeavyGun()
    {
        string dump = TestGame.Play(persistent,
            "click MainMenu/base/btn_shop", "wait 30",
            "click Shop/left_tool/btn_weapon", "wait 5",
            "click Shop/right_tab/scroll/Grid/704/btn_dress", "wait 10",
            "click Buy/Container/btn_yes", "wait 1300",
            "click Buy/Container/btn_no", "wait 10",
            "click Shop/top/return", "wait 1300",
            "click MainMenu/base/btn_equipment", "wait 30",
            "dump Weapon/show_item/type_two",
            "click Weapon/up_grid/3", "wait 5",
            "click Weapon/down_scrollview/down_grid/2/btn_dress", "wait 5",
            "dump Weapon/show_item/type_two",
            "dump Weapon/fight");

        // The shotgun (a heavy gun) is bought with 100 diamonds but not carried until dressed;
        // then it fills the heavy slot and adds its 123 combat to the 1280 shown before.
        Assert.Matches("type_two\n +sub_item \\(inactive\\)(.|\n)*type_two\n +sub_item\n +lbl_name label=\"Shotgun S1\"", dump);
        Assert.Contains("Label label=\"1403\"", dump);
    }

    [Fact]
    public void AWeaponTypeWithNoGunCarriedHasNoCardSelected()
    {
        TestGame.ForgetAccount();
        try
        {
            TestGame.Boot(persistent);
            Transform root = UIRoot.list[0].transform;
            foreach (string path in new[] { "MainMenu/base/btn_shop", "Shop/left_tool/btn_weapon", "Shop/right_tab/scroll/Grid/704/btn_dress",
                "Buy/Container/btn_yes", "Buy/Container/btn_no", "Shop/top/return", "MainMenu/base/btn_equipment", "Weapon/up_grid/3" })
            {
                Assert.True(UICamera.Click(root.Find(path).gameObject), path);
                Headless.RunFrames(1300);
            }

            // The bought shotgun is the heavy type's only gun and is not carried; the rifle's card
            // (the type "all" selected it) now shows the shotgun.
            Transform card = root.Find("Weapon/down_scrollview/down_grid/2");
            Assert.Equal("Shotgun S1", TestGame.Label(card, "lbl_name"));
            Assert.False(card.GetComponent<UIToggle>().value);
        }
        finally
        {
            Headless.Quit();
            PlayerPrefs.DeleteAll();
            TestGame.ForgetAccount(typeof(SignMgr));
        }
    }

    [Fact]
    public void TheRifleLevelledToSixAndPromotedTwiceShowsEachStepAndStartsAgain()
    {
        string[] levelUp = { "click Storage/info/underInfo/afterBuy/levelup/Ubtn_noob", "wait 10" };
        string[] promote = { "click Storage/info/underInfo/afterBuy/advance/Abtn_noob", "wait 10",
            "dump Storage/succ/attrBG", "click Storage/succ/mask", "wait 10" };
        string dump = TestGame.Play(persistent, new[] {
            "click MainMenu/base/btn_shop", "wait 30",
            "click Shop/left_tool/btn_item", "wait 5",
            "click Shop/right_tab/scroll/Grid/702/btn_dress", "wait 10",
            "click Buy/Container/btn_yes", "wait 10",
            "click Shop/top/return", "wait 1300",
            "click MainMenu/base/btn_weapon", "wait 30" }
            .Concat(Enumerable.Repeat(levelUp, 5).SelectMany(a => a)).Concat(new[] { "dump Storage/show_item/lbl_levelup" })
            .Concat(promote).Concat(promote).ToArray());

        // Five level-ups (100+150+200+300+400 gold), then two promotes of 10 cores each: the panel
        // shows the combat before and after each one.
        Assert.Contains("lbl_levelup label=\"Lv.6\"", dump);
        Assert.Matches("attrFore\n +a0\n +num label=\"256\"(.|\n)*attrAfter\n +a0\n +num label=\"294\"", dump);
        Assert.Matches("attrFore\n +a0\n +num label=\"294\"(.|\n)*attrAfter\n +a0\n +num label=\"332\"", dump);

        // The next start loads the saved gun: the menu's combat is the hero's 1100 and the rifle's 332.
        string again = TestGame.Play(persistent, "dump MainMenu/fight", "click MainMenu/base/btn_weapon", "wait 30",
            "dump Storage/show_item/lbl_levelup");
        Assert.Contains("Label label=\"1432\"", again);
        Assert.Contains("lbl_levelup label=\"Lv.6\"", again);
    }

    [Fact]
    public void ShotgunPartsWonInLevelsCraftTheShotgun()
    {
        TestGame.PastTutorial(persistent);
        string[] story = { "click MainMenu/Container/btn_story", "wait 60", "click Level/LevelInfo/btnBattle", "wait 900",
            "click LevelClearance/success/btns/exit", "wait 300" };
        // Levels 110101-110103 in turn, then 110102 again through the shotgun's parts window:
        // 10 shotgun parts from each of the last three.
        string dump = TestGame.Play(persistent, story.Concat(story).Concat(story).Concat(new[] {
            "click MainMenu/base/btn_weapon", "wait 30",
            "click Storage/down_scrollview/down_grid/1201", "wait 5",
            "click Storage/info/underInfo/upMat/btn_add", "wait 30",
            "click Pieces/scroll/grid/110102/btn_goto", "wait 60",
            "click Level/LevelInfo/btnBattle", "wait 900",
            "click LevelClearance/success/btns/exit", "wait 1300",
            "click MainMenu/base/btn_weapon", "wait 30",
            "click Storage/down_scrollview/down_grid/1201", "wait 5",
            "click Storage/info/underInfo/btn_create", "wait 10",
            "dump Storage/succ/title", "click Storage/top/return", "wait 1300",
            "click MainMenu/base/btn_equipment", "wait 30",
            "click Weapon/up_grid/3", "wait 5",
            "dump Weapon/down_scrollview/down_grid" }).ToArray());

        Assert.Contains("Label label=\"Shotgun S1\"", dump);
        Assert.Matches("down_grid\n(.|\n)*\n  2\n(.|\n)*lbl_name label=\"Shotgun S1\"", dump);
    }
}
