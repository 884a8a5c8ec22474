extern alias server;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's role, task, sign-in, settings and gift buttons, and the battle's pause window.
/// Jobs played by clicks alone run in the player program (player/) in a process of its own on a
/// fresh persistent folder, so the account is the seeded one (5000 gold, 200 diamonds, the Ranger
/// and the rifle R1 at level 1).
/// Jobs that need the stand-in server, or a hero the test hands over, run in-process; the game's
/// storage singletons outlive Headless.Init, so those give back what their job changed.
/// A closed window lingers 20 s before it is destroyed, hence the long waits before a path is used
/// again.
/// </summary>
public class HallJobTests : IDisposable
{
    readonly string persistent = TestGame.TempFolder("hall");
    server::GameServer.Server gameServer;

    public void Dispose()
    {
        if (gameServer != null)
        {
            Headless.Quit();
            gameServer.Stop();
        }
        TestGame.Remove(persistent);
    }

    /// <summary>The in-process start, against the stand-in server on a free port; the main menu.</summary>
    Transform Boot()
    {
        gameServer = TestGame.StartServer();
        TestGame.Boot(persistent);
        return HallSys.Instance.GetUIMainMenu().transform;
    }

    /// <summary>The window once it has started (a player cannot click it before).</summary>
    static Transform Window<T>() where T : Component
    {
        Transform window = TestGame.RunUntil(() => UnityEngine.Object.FindObjectOfType<T>()).transform;
        Headless.RunFrames(2);
        return window;
    }

    /// <summary>A click once input is no longer blocked (it is while a request waits for its answer).</summary>
    static void Click(Transform root, string path)
    {
        GameObject go = root.Find(path).gameObject;
        TestGame.RunUntil(() => UICamera.Click(go) ? go : null);
        Headless.Step();
    }

    static bool Shown(Transform root, string path)
    {
        return root.Find(path).gameObject.activeInHierarchy;
    }

    [Fact]
    public void DressingAnOwnedHeroEquipsItAndTheMenuShowsItsCombat()
    {
        Transform menu = Boot();
        int combat = int.Parse(TestGame.Label(menu, "fight/Sprite/Label"));
        // The hero gift is paid: here the test hands the Scout (hero 2) over as its reward would.
        GoodsFactory.AddGoods(new GoodsFactory.GoodsStandard { GoodsType = GoodsFactory.Types.TFire_Role, GoodsID = 2, Number = 1 });
        try
        {
            Click(menu, "base/btn_role");
            Transform role = Window<UIRole>();
            Assert.True(Shown(role, "role_info/showbg/equipped"));
            Click(role, "up_grid/2");
            Transform scout = role.Find("down_scrollview/down_grid/2");
            Assert.Equal("Scout", TestGame.Label(scout, "lbl_name"));
            Assert.Equal("Fast and light.", TestGame.Label(role, "role_info/infobg/describe"));
            Assert.False(Shown(role, "role_info/showbg/equipped"));

            Click(scout, "btn_dress");
            Assert.True(RoleMgr.Instance.isEquipRole(2));
            Assert.True(Shown(scout, "btn_undress"));
            Assert.False(Shown(scout, "btn_dress"));
            Assert.True(Shown(role, "role_info/showbg/equipped"));

            Click(role, "Top/return");
            Headless.RunFrames(60);
            menu = HallSys.Instance.GetUIMainMenu().transform;
            // The Scout's 900 hp + 25 defence x 10 against the Ranger's 1000 + 10 x 10.
            Assert.Equal(combat + 50, int.Parse(TestGame.Label(menu, "fight/Sprite/Label")));
        }
        finally
        {
            RoleMgr.Instance.UseRole(1);
        }
    }

    [Fact]
    public void ClaimingTheDaysUpgradeTaskPaysItsRewardAndTheActivityReward()
    {
        string dump = TestGame.Play(persistent,
            "click MainMenu/base/btn_weapon", "wait 30",
            "click Storage/info/underInfo/afterBuy/levelup/Ubtn_noob", "wait 10",
            "click Storage/top/return", "wait 1300",
            "dump MainMenu/base/btn_task",
            "click MainMenu/base/btn_task", "wait 30",
            "click Jobs/LeftBtns/btnDay", "wait 5",
            "dump Jobs/RightContent/JobsScrollDaily/Grid/Day0",
            "click Jobs/RightContent/JobsScrollDaily/Grid/Day0/btnGet", "wait 10",
            "dump Jobs/RightContent/JobsScrollDaily/Grid",
            "dump Jobs/Top/Sprite/spr_gold",
            "dump Award/Grid");

        // The upgrade (100 gold) finishes the day's upgrade task: the menu's dot, then its get button.
        Assert.Matches("btn_task[^\n]*\n +dot sprite", dump);
        Assert.Matches("Day0[^\n]*\n +lblDes label=\"Upgrade a gun today\"(.|\n)*?btnGet sprite", dump);
        // Claimed, it goes last, finished; reward 104 (300 gold) and, its 20 activity reaching
        // Inactive 1, reward 201 (500 gold).
        string[] rows = dump.Substring(dump.IndexOf("\nGrid\n")).Split("\n  Day");
        Assert.Matches("^[0-9]+[^\n]*\n +lblDes label=\"Upgrade a gun today\"(.|\n)*btnGet \\(inactive\\)(.|\n)*btnFinish sprite", rows[rows.Length - 1]);
        Assert.Matches("spr_gold[^\n]*\n +Label label=\"5700\"", dump);
        Assert.Contains("content label=\"金币*300\"", dump);
    }

    [Fact]
    public void SigningInPaysTheDaysRewardOnceADay()
    {
        Transform menu = Boot();
        float gold = (float)CurrencyMgr.Instance.Gold, diamond = (float)CurrencyMgr.Instance.Diamond;
        StorageModel day = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_SignDay);
        StorageModel time = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_SignTime);
        string dayBefore = day.SaveValue, timeBefore = time.SaveValue;
        try
        {
            Click(menu, "GiftGrid/btn_sign");
            Transform sign = Window<UISign>();
            Assert.False(Shown(sign, "Container/btn_done"));
            Click(sign, "Container/btn_enter");
            // Day 1 is reward 401: 500 gold.
            Assert.Equal(gold + 500, (float)CurrencyMgr.Instance.Gold);
            Assert.True(Shown(sign, "Container/btn_done"));
            Assert.False(Shown(sign, "Container/btn_enter"));
            Assert.True(Shown(sign, "Container/reward1/get"));
            Assert.Equal("1", day.SaveValue);
            // Saved for the server's day (this machine's).
            Assert.Equal(DateTime.Now.ToString("d"), time.SaveValue);

            Click(sign, "Container/btn_close");
            Click(menu, "GiftGrid/btn_sign");
            sign = TestGame.RunUntil(() => SignMgr.Instance.sign).transform;
            Assert.True(Shown(sign, "Container/btn_done"));
            Assert.False(Shown(sign, "Container/btn_enter"));

            // The claim set back a day: the next open offers day 2, reward 402 (10 diamonds).
            time.SaveValue = DateTime.Parse(time.SaveValue).AddDays(-1).ToString("d");
            time.Save();
            Click(sign, "Container/btn_close");
            Click(menu, "GiftGrid/btn_sign");
            sign = TestGame.RunUntil(() => SignMgr.Instance.sign).transform;
            Click(sign, "Container/btn_enter");
            Assert.Equal(diamond + 10, (float)CurrencyMgr.Instance.Diamond);
            Assert.Equal("2", day.SaveValue);
        }
        finally
        {
            CurrencyMgr.Instance.UseGold((float)CurrencyMgr.Instance.Gold - gold);
            CurrencyMgr.Instance.UseDiamond((float)CurrencyMgr.Instance.Diamond - diamond);
            day.SaveValue = dayBefore;
            day.Save();
            time.SaveValue = timeBefore;
            time.Save();
            SignMgr.Instance.Close();
        }
    }

    [Fact]
    public void TheSettingsSwitchesTurnMusicAndSoundOffAndKeepIt()
    {
        string dump = TestGame.Play(persistent,
            "click MainMenu/btn_setting", "wait 10",
            "dump SettingPanel/main_setting/switch1",
            "click SettingPanel/main_setting/switch1", "wait 30",
            "click SettingPanel/main_setting/switch2/sprite_thumb", "wait 30",
            "dump SettingPanel/main_setting",
            "click SettingPanel/main_setting/btn_close", "wait 1300",
            "click MainMenu/btn_setting", "wait 10",
            "dump SettingPanel/main_setting");

        // On, the thumb sits at the tween's far end (label_off shown); a click slides it back.
        Assert.Matches("switch1[^\n]*\n[^\n]*\n +label_on \\(inactive\\)", dump);
        string[] after = dump.Split("main_setting\n");
        Assert.Equal(3, after.Length);
        foreach (string panel in new[] { after[1], after[2] })
            Assert.Matches("switch1(.|\n)*label_off \\(inactive\\)(.|\n)*switch2(.|\n)*label_off \\(inactive\\)", panel);
        string cvars = File.ReadAllText(Path.Combine(persistent, "CVar.xml"));
        Assert.Matches("EnableMusic</name>\\s*<value>False", cvars);
        Assert.Matches("EnableSound</name>\\s*<value>False", cvars);
    }

    [Fact]
    public void AGiftCodeTheServerRefusesGrantsNothing()
    {
        Transform menu = Boot();
        float gold = (float)CurrencyMgr.Instance.Gold, diamond = (float)CurrencyMgr.Instance.Diamond;
        Click(menu, "btn_setting");
        Transform setting = Window<UIMainSetting>();
        Click(setting, "main_setting/btn_CDKEY");
        Assert.False(Shown(setting, "main_setting"));
        Click(setting, "Cdkey/Input");
        UIInput.Type("GIFT 2026");
        Click(setting, "Cdkey/btnYes");
        Transform tip = Window<UITip>();
        Assert.Equal("兑换码无效", TestGame.Label(tip, "show/Label"));
        // The answer unblocks input: the gift-code page takes clicks again.
        Click(setting, "Cdkey/btn_close");
        Assert.True(Shown(setting, "main_setting"));
        Assert.Equal(gold, (float)CurrencyMgr.Instance.Gold);
        Assert.Equal(diamond, (float)CurrencyMgr.Instance.Diamond);
        Assert.Equal(0, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GIFT2026"));
    }

    [Fact]
    public void TheBattlePauseSwitchesTurnAutoFireAndAimAssistOff()
    {
        TestGame.PastTutorial(persistent);
        string dump = TestGame.Play(persistent,
            "click MainMenu/Container/btn_story", "wait 60",
            "click Level/LevelInfo/btnBattle", "wait 90",
            "click Battle/btn_setting", "wait 10",
            "click Setting/Container/switch3", "click Setting/Container/switch4",
            "dump Setting/Container/switch4",
            "click Setting/Container/btn_continue", "wait 5",
            "dump Setting");

        Assert.Matches("switch4[^\n]*\n +on \\(inactive\\)[^\n]*\n +off sprite", dump);
        Assert.Contains("Setting (inactive)", dump);
        string cvars = File.ReadAllText(Path.Combine(persistent, "CVar.xml"));
        Assert.Matches("EnableAutoFire</name>\\s*<value>False", cvars);
        Assert.Matches("EnableAimAssit</name>\\s*<value>False", cvars);
    }

    [Fact]
    public void TheSensitivityStopsAtItsTopAndTheMinusButtonBringsItDown()
    {
        TestGame.PastTutorial(persistent);
        string dump = TestGame.Play(persistent, new[] { "click MainMenu/Container/btn_story", "wait 60",
            "click Level/LevelInfo/btnBattle", "wait 90", "click Battle/btn_setting", "wait 10" }
            .Concat(Enumerable.Repeat("click Setting/Container/slider/add", 30))
            .Concat(new[] { "click Setting/Container/slider/minus", "dump Setting/Container/slider/slider" }).ToArray());

        Assert.Contains("slider value=0.99", dump);
    }

    [Fact]
    public void TheGiftButtonsAskTheSdkAndGrantNothingUnpaid()
    {
        string dump = TestGame.Play(persistent,
            "click MainMenu/GiftGrid/btnVipGift", "wait 5",
            "click MainMenu/GiftGrid/btnNewGift", "wait 5",
            "click MainMenu/GiftGrid/btnQiangshen", "wait 5",
            "click MainMenu/GiftGrid/btnLeishen", "wait 5",
            "click MainMenu/GiftGrid_2/btnHeilong", "wait 5",
            "click MainMenu/GiftGrid_2/btnJiatelin", "wait 5",
            "dump MainMenu");

        Assert.Matches("spr_gold[^\n]*\n +Label label=\"5000\"", dump);
        Assert.Matches("spr_diamond[^\n]*\n +Label label=\"200\"", dump);
        Assert.Contains("VIP (inactive)", dump);
        Assert.Matches("GiftGrid\n +btn_sign[^\n]*\n +btnVipGift[^\n(]*\n +btnNewGift[^\n(]*\n +btnQiangshen[^\n(]*\n +btnLeishen[^\n(]*\n +GiftGrid_2\n +btnHeilong[^\n(]*\n +btnJiatelin[^\n(]*\n", dump);
        Assert.Contains("label=\"1280\"", dump);
    }
}
