/*
 * Challenge level panel: Awake wires its buttons and difficulty toggles, builds a player model
 * holding the equipped regular gun and collects four task sprites, and Start fills the gold and
 * diamond bar and routes the return button to ChaLevelMgr.returnUP. The start button launches the
 * scene matching the active toggle, and the back button opens the backpack before closing this
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIChaLevel : UIBase
{
    UIButton btnPre;
    UIButton btnStart;
    GameObject heroParent;
    UIPlayer curPlayer;
    UIToggle toggleDiff;
    UIToggle toggleSimple;
    public UITop uitop;

    Dictionary<int, UISprite> taskSprite = new Dictionary<int, UISprite>();

    void InitComp()
    {
        btnPre = (UIButton)UIHelper.SubComponentGet(transform, "btn_pre", typeof(UIButton).ToString());
        UIHelper.AddClickCallbackSelf(btnPre.gameObject.transform, OnClickPre);
        btnStart = (UIButton)UIHelper.SubComponentGet(transform, "btn_go", typeof(UIButton).ToString());
        UIHelper.AddClickCallbackSelf(btnStart.gameObject.transform, OnClickStart);
        UIHelper.AddClickCallback(transform, "view/story_bg/Container/btn_simple", OnClickSimple);
        UIHelper.AddClickCallback(transform, "view/story_bg/Container/btn_difficult", OnClickDifficult);
        toggleDiff = UIHelper.SubComponentGet<UIToggle>(transform, "view/story_bg/Container/btn_difficult");
        toggleSimple = UIHelper.SubComponentGet<UIToggle>(transform, "view/story_bg/Container/btn_simple");

        heroParent = UIHelper.Child(transform, "panel_charactor").gameObject;
        curPlayer = new UIPlayer();
        PlayerDataComp pdc = DataCenter.Instance.GetPlayerDataComp();
        // The model is built under panel_charactor from the current player's config ID and data;
        // 350 is passed through unchanged.
        curPlayer.Initialize(pdc.GetConfigID(), heroParent, pdc, 350);
        curPlayer.ChangeGun(GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula).WeaponConfig.weaponModel);
        // Keys 1 to 4 map to children spr_task1 to spr_task4; UpdatePanel indexes the same keys,
        // so all four must be filled before it runs.
        for (int i = 1; i <= 4; i++)
        {
            taskSprite[i] = UIHelper.SubComponentGet<UISprite>(transform, "view/task/spr_task" + i);
        }
        UpdatePanel();
    }

    void Start()
    {
        base.Start();
        uitop.RefreshGold((float)CurrencyMgr.Instance.Gold);
        uitop.RefreshDiamond((float)CurrencyMgr.Instance.Diamond);
        uitop.SetReturn(ChaLevelMgr.Instance.returnUP);
    }

    void OnClickPre(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        BackpackMgr.Instance.LoadUI(() =>
        {
            // Runs as the backpack load callback, so this panel closes only once the backpack UI
            // has loaded.
            ChaLevelMgr.Instance.Close();
        });
    }

    void UpdatePanel()
    {
        for (int i = 1; i <= 4; i++)
        {
            taskSprite[i].spriteName = "xingxing1";
        }
    }

    void OnClickSimple(GameObject go)
    {
        UpdatePanel();
    }

    void OnClickDifficult(GameObject go)
    {
        UpdatePanel();
    }

    void OnClickStart(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        // Simple is checked first; if neither toggle is on, no scene is loaded but the panel still
        // closes.
        if (toggleSimple.value)
        {
            LevelSys.Instance.GotoScene(100105);
        }
        else if (toggleDiff.value)
        {
           LevelSys.Instance.GotoScene(100205);
        }
        ChaLevelMgr.Instance.Close();
    }

    void Awake()
    {
        base.Awake();
        InitComp();
    }
}
