/*
 * End-of-match PVP results screen. UIPVPClearTeamItem fills one player row with team-colored text,
 * kills and deaths, weapon name and icon, an owner background and an MVP mark. UIPVPClearance sets
 * the title, kill totals, rewards and drop, and orders players into the rows. Both of its buttons
 * close the screen and go to the hall scene; they differ only in the statistics they record.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIPVPClearTeamItem:MonoBehaviour
{
    public UILabel lblNickName;
    public UILabel lblLevel;
    public UILabel lblKillInfo;
    public UILabel lblGunName;

    public UISprite sprBg;
    public UITexture txtGunIcon;
    public UISprite sprMVP;

    public void UpdateItem(PVPBattleData battleData)
    {
        // The NGUI color tag is prefixed to every label in the row, with one color for police and
        // another for every other team.
        string color = battleData.teamType == PVPBattleData.TeamType.Police ? "[1590f7]":"[ce8504]";
        lblNickName.text = color + battleData.matchData.NickName;
        lblLevel.text = color + "Lv."+battleData.matchData.Level;
        // Kills and deaths come from the entry counts, for example "5/2".
        lblKillInfo.text = color+battleData.attackEntry.Count +"/"+ battleData.deadEntry.Count;

        WeaponConfig cfg = ConfigDataHelper.GetConfigDataById<WeaponConfig>(WeaponConfig.tableName, battleData.agent.WeaponComponent.CurrentWeapon);
        lblGunName.text = color + cfg.weaponName;

        ShowTexture(txtGunIcon, cfg.weaponPic);

        if (battleData.matchData.IsOwner)
        {
            sprBg.spriteName = "jiesuandiban";
        }

        sprMVP.gameObject.SetActive(battleData.isMVP);

    }

    /// <summary>
    /// Loads the texture asynchronously. A texture at least 165×60 is fitted to 165×60, a smaller
    /// one is shown at native size, and a null texture still gets the 165×60 box.
    /// </summary>
    public void ShowTexture(UITexture ret, string name)
    {
        Action<UnityEngine.Texture> onTextureLoaded = delegate(UnityEngine.Texture txt)
        {
            ret.mainTexture = txt;
            if (txt != null)
            {
                if (txt.width >= 165 && txt.height >= 60)
                {
                    ret.SetDimensions(165, 60);
                }
                else
                {
                    ret.MakePixelPerfect();
                }
            }
            else
            {
                ret.SetDimensions(165, 60);
            }
        };
        UIHelper.LoadTexture(name, onTextureLoaded);
    }
}

public class UIPVPClearance : UIBase 
{
    public UILabel lblPoliceKill;
    public UILabel lblBanditKill;

    public UIPVPClearTeamItem[] clearTeamItems;

    public GameObject goReturn;
    public GameObject goOnce;

    public GameObject goSuccess;
    public GameObject goDefeat;

    public UILabel lblExp;
    public UILabel lblGold;
    public UILabel lblScore;

    public UILabel lblDrop;
    public UITexture txtDrop;
    public GameObject goDrop;

    override protected void Awake()
    {
        base.Awake();

        // Rows are collected in hierarchy order; police rows fill first, then bandit rows.
        clearTeamItems = transform.Find("Team/Grid").GetComponentsInChildren<UIPVPClearTeamItem>();

        UIEventListener.Get(goReturn).onClick = ReturnMain;
        UIEventListener.Get(goOnce).onClick = OneMoreTime;
    }

    /// <summary>
    /// Stores the current time, records an Enter statistic, then closes and goes to the hall.
    /// ReturnMain records Exite instead.
    /// </summary>
    void OneMoreTime(GameObject go)
    {
        DataStatistics.recordTime = Time.time;
        DataStatistics.StatisticsPvpEnter(ChapterState.Enter);
        SoundMgr.Instance.PlayClip("Click");
        Close(20);
        HallSys.Instance.GotoScene(GameScene.Hall);
    }

    void ReturnMain(GameObject go)
    {
        DataStatistics.StatisticsPvpEnter(ChapterState.Exite);
        SoundMgr.Instance.PlayClip("Click");
        Close(20);

        HallSys.Instance.GotoScene(GameScene.Hall);

    }

    public void SetTitle(bool IsWin)
    {
        goSuccess.SetActive(IsWin);
        goDefeat.SetActive(!IsWin);
    }

    public void SetPoliceKill(int kill)
    {
        lblPoliceKill.text = kill.ToString();
    }

    public void SetBanditKill(int kill)
    {
        lblBanditKill.text = kill.ToString();
    }

    /// <summary>
    /// Sorts each list in place by kill count, highest first (the negated CompareTo reverses the
    /// order), then moves the owner to the front. The caller's lists are changed. Police take rows
    /// 0 to n-1 and bandits follow, so clearTeamItems needs at least police.Count+bandit.Count
    /// rows.
    /// </summary>
    public void SetTeamKill(List<PVPBattleData> police , List<PVPBattleData> bandit)
    {
        police.Sort((x, y) => { return -x.attackEntry.Count.CompareTo(y.attackEntry.Count); });
        bandit.Sort((x, y) => { return -x.attackEntry.Count.CompareTo(y.attackEntry.Count); });

        for (int i = 0; i < police.Count; i++)
        {
            if (police[i].matchData.IsOwner)
            {
                PVPBattleData temPVPData = police[i];
                police.RemoveAt(i);
                police.Insert(0, temPVPData);
            }
        }

        for (int i = 0; i < bandit.Count; i++)
        {
            if (bandit[i].matchData.IsOwner)
            {
                PVPBattleData temPVPData = bandit[i];
                bandit.RemoveAt(i);
                bandit.Insert(0, temPVPData);
            }
        }

        for (int i = 0; i < police.Count; i++)
        {
            clearTeamItems[i].UpdateItem(police[i]);
        }

        for (int i = 0; i < bandit.Count; i++)
        {
            clearTeamItems[i + police.Count].UpdateItem(bandit[i]);
        }

        
    }

    public void SetReward(int exp, int gold, int score)
    {
        // "[-]" ends the color started by the preceding NGUI tag.
        lblExp.text = "[5a99f0]经验[-]       +" + exp;
        lblGold.text = "[5a99f0]金币[-]       [c48950]+" + gold + "[-]";
        lblScore.text = "积分       +" + score;
    }

    public void SetDrop(string icon, string dropName)
    {
        lblDrop.text = dropName;
        UIHelper.SetTexture(txtDrop, icon, false);
    }

}
