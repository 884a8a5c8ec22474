/*
 * Tracks one PVP match from the team split to the result. AllocateTeam shuffles the matched
 * participants into police and bandit lists of PVPBattleData, and Begin loads the stored record
 * for the match type and zeroes the counters. Kill reports (ReadKillInfo, ReadKillOwner, AddKill)
 * then log KillInfo entries and raise the team totals. CheckGameOver decides the winner and MVP,
 * after which BattleCollect and NetBattleCollect fold the result into the saved record. The reborn
 * and rank-up panels load asynchronously, so their inputs are parked in fields before each load
 * and read back in the callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PVPBattleMgr
{
    /// <summary>
    /// Police-side entries, rebuilt from scratch by each AllocateTeam call; bandits is built the
    /// same way for the other side.
    /// </summary>
    public List<PVPBattleData> polices;
    public List<PVPBattleData> bandits;
    public int totalPoliceKill;
    public int totalBanditKill;
    /// <summary>
    /// Team kill total that ends the match early; Begin sets it to 30.
    /// </summary>
    public int needTotalKill;
    public bool IsOwnWin;
    public bool IsFirstBlood;
    public int AddScore;
    public KillDelegate PoliceKillCall;
    public KillDelegate BanditKillCall;
    public MatchInfoDelegate HaveDeathCall;
    public PlayerKillDelegate PlayerKillCall;
    public OverDelegate GameOverCall;
    /// <summary>
    /// Entry of the participant flagged IsOwner, set in AllocateTeam and read by CheckGameOver,
    /// BattleCollect and IsPlayerAttack.
    /// </summary>
    public PVPBattleData ownerBattleData;
    /// <summary>
    /// Local player's kills, counted in IsPlayerAttack; heroDeath is raised in ReadKillOwner, and
    /// Begin resets both.
    /// </summary>
    public int heronKill;
    public int heroDeath;
    /// <summary>
    /// In Begin, 1 selects the score-mode stored record and 2 the team-mode one.
    /// </summary>
    public int matchType;
    public StorageAthleticsData matchData;
    private static PVPBattleMgr instance;
    private UIPVPReborn uiPVPReborn;
    /// <summary>
    /// Reborn panel inputs, written by LoadRebornUI before the asynchronous load and read later in
    /// OnLoadReborn.
    /// </summary>
    private PVPBattleData attackPlayerData;
    private int attackPlayerTotalKill;
    private float playerBornTime;
    public UIPVPUpRand pvpUpRandUI;
    /// <summary>
    /// Grade just reached, set by NetBattleCollect before the rank-up panel loads so the finish
    /// callback can show it.
    /// </summary>
    public PVPGrad nowGardData;

    public delegate void KillDelegate(int kill);
    public delegate void MatchInfoDelegate(PVPBattleData attack, PVPBattleData dead);
    public delegate void OverDelegate(bool IsSuccess);
    public delegate void PlayerKillDelegate(PVPBattleData ownBattleData);

    public PVPBattleMgr()
    {

    }

    /// <summary>
    /// Created on first access and shared across matches, so its fields carry over until Begin and
    /// AllocateTeam overwrite them.
    /// </summary>
    public static PVPBattleMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PVPBattleMgr();
            }
            return instance;
        }
    }

    //分配队伍  
    public void AllocateTeam(List<PVPMatchData> joins, int type)
    {
        // The caller's list is shuffled in place, and each entry is wrapped in a fresh
        // PVPBattleData. Any TeamType other than Police lands in bandits. If several entries carry
        // IsOwner, the last one becomes ownerBattleData.
        matchType = type;
        ListRandom(joins);
        polices = new List<PVPBattleData>();
        bandits = new List<PVPBattleData>();
        for (int i = 0; i < joins.Count; i++)
        {
            PVPBattleData battleData = new PVPBattleData();
            battleData.matchData = joins[i];
            if (joins[i].IsOwner)
            {
                ownerBattleData = battleData;
            }
            if (joins[i].TeamType == PVPBattleData.TeamType.Police)
            {
                battleData.teamType = PVPBattleData.TeamType.Police;
                polices.Add(battleData);
            }
            else
            {
                battleData.teamType = PVPBattleData.TeamType.Bandit;
                bandits.Add(battleData);
            }
        }
    }

    //打乱列表  
    private void ListRandom(List<PVPMatchData> joins)
    {
        // Each position is swapped with a random index drawn from the whole list, which reorders
        // the caller's list.
        System.Random random = new System.Random();
        int randomIndex;
        PVPMatchData temp = null;
        for (int i = 0; i < joins.Count; i++)
        {
            randomIndex = random.Next(0, joins.Count);
            if (randomIndex != i)
            {
                temp = joins[i];
                joins[i] = joins[randomIndex];
                joins[randomIndex] = temp;
            }
        }
    }

    /// <summary>
    /// Run after AllocateTeam has set matchType and before any kill is reported, because the stored
    /// record is chosen by matchType and the counters and first-blood flag are reset here.
    /// </summary>
    public void Begin()
    {
        StorageAthleticsModel localData = LocalStorageMgr.Instance.GetLocalData<StorageAthleticsModel>(GoodsFactory.Types.TFire_Athletics);
        int score = 0;
        if (matchType == 1)
        {
            matchData = localData.GetLocalData(StorageAthleticsModel.AthleticsMode.ScoreMode);
        }
        else if (matchType == 2)
        {
            matchData = localData.GetLocalData(StorageAthleticsModel.AthleticsMode.TeamMode);
        }
        score = (int)matchData.Score;
        // Reports entry with the stored score as it stood before this match.
        DataStatistics.StatisticsPvpInfor(PvpState.Enter, score, 0, 0);
        totalPoliceKill = 0;
        totalBanditKill = 0;
        needTotalKill = 30;
        heroDeath = 0;
        heronKill = 0;
        AddScore = 0;
        IsFirstBlood = true;
    }

    //统计战斗数据  
    public void BattleCollect()
    {
        // Adds the owner's kill count, the MVP flag and the win or loss to the stored lifetime
        // totals, then saves. Call this after CheckGameOver has set IsOwnWin and the MVP flags.
        matchData.TotalKill = (int)matchData.TotalKill + ownerBattleData.attackEntry.Count;
        matchData.TotalMVP = (int)matchData.TotalMVP + (ownerBattleData.isMVP ? 1 : 0);
        matchData.TotalVictory = (int)matchData.TotalVictory + (IsOwnWin ? 1 : 0);
        matchData.TotalDefeat = (int)matchData.TotalDefeat + (IsOwnWin ? 0 : 1);
        matchData.TotalBattle = (int)matchData.TotalBattle + 1;
        matchData.Save();
    }

    /// <summary>
    /// score is this match's gain and totalScore the new total. When the gain is positive, the
    /// PVPGrad bands are scanned for the one holding the old stored score; if the next band's
    /// pointDown is at or below totalScore, the rank-up task fires and the rank-up panel opens. For
    /// example, with bands [0,100) and [100,200), an old score of 90 and a totalScore of 120, the
    /// first band matches and 120 &gt;= 100, so the second band becomes nowGardData.
    /// </summary>
    public void NetBattleCollect(int score, int totalScore)
    {
        if (score > 0)
        {
            string sql = string.Format("select * from {0}", PVPGrad.tableName);
            List<PVPGrad> list = ConfigDataHelper.Query<PVPGrad>(sql);
            if (list != null && list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if ((int)matchData.Score >= list[i].pointDown && (int)matchData.Score < list[i].pointUp && list.Count > i + 1 && totalScore >= list[i + 1].pointDown)
                    {
                        TaskMgr.Instance.On_Up_Dan_Grading(list[i + 1].id);
                        nowGardData = list[i + 1];
                        OnLoadPvpUpRand();
                    }
                }
            }
        }
        // The score is overwritten only after the band scan, which needs the score from before the
        // match.
        AddScore = score;
        matchData.Score = totalScore;
        matchData.Save();
    }

    /// <summary>
    /// When isTimeEnd is set, the side with more kills wins and a draw counts as a police win.
    /// Otherwise the match ends only once a side reaches needTotalKill, with police checked first.
    /// Each ending sets IsOwnWin from the owner's side, marks the MVP on the winning side, notifies
    /// GameOverCall and returns true; false means play goes on.
    /// </summary>
    public bool CheckGameOver(bool isTimeEnd)
    {
        if (isTimeEnd)
        {
            if (totalPoliceKill > totalBanditKill)
            {
                IsOwnWin = ownerBattleData.teamType == PVPBattleData.TeamType.Police;
                SetMVP(polices);
                if (GameOverCall != null)
                    GameOverCall(IsOwnWin);
                return true;
            }
            if (totalPoliceKill < totalBanditKill)
            {
                IsOwnWin = ownerBattleData.teamType == PVPBattleData.TeamType.Bandit;
                SetMVP(bandits);
                if (GameOverCall != null)
                    GameOverCall(IsOwnWin);
                return true;
            }
            IsOwnWin = ownerBattleData.teamType == PVPBattleData.TeamType.Police;
            SetMVP(polices);
            if (GameOverCall != null)
                GameOverCall(IsOwnWin);
            return true;
        }
        if (totalPoliceKill >= needTotalKill)
        {
            IsOwnWin = ownerBattleData.teamType == PVPBattleData.TeamType.Police;
            SetMVP(polices);
            if (GameOverCall != null)
                GameOverCall(IsOwnWin);
            return true;
        }
        if (totalBanditKill >= needTotalKill)
        {
            IsOwnWin = ownerBattleData.teamType == PVPBattleData.TeamType.Bandit;
            SetMVP(bandits);
            if (GameOverCall != null)
                GameOverCall(IsOwnWin);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sorts a copy by kills descending, then deaths ascending, and flags the leader. Entries tied
    /// with the leader on both kills and deaths are flagged too. With (kills,deaths) of
    /// (5,2),(5,2),(3,1), index 0 is flagged and the loop goes on because the next entry ties;
    /// index 1 is then flagged and the loop stops at the drop from 5 to 3. An empty list flags
    /// nobody.
    /// </summary>
    public void SetMVP(List<PVPBattleData> mvpList)
    {
        List<PVPBattleData> sortList = new List<PVPBattleData>();
        for (int i = 0; i < mvpList.Count; i++)
        {
            sortList.Add(mvpList[i]);
        }
        sortList.Sort((x, y) =>
        {
            // The minus negates the CompareTo result, which gives descending kill order; equal
            // kills fall back to fewer deaths first.
            if (-x.attackEntry.Count.CompareTo(y.attackEntry.Count) == 0)
            {
                return x.deadEntry.Count.CompareTo(y.deadEntry.Count);
            }
            return -x.attackEntry.Count.CompareTo(y.attackEntry.Count);
        });
        // i runs up to Count so that the last entry, with nothing after it, is flagged once it is
        // reached.
        for (int i = 1; i <= sortList.Count; i++)
        {
            if (i == sortList.Count || sortList[i - 1].attackEntry.Count > sortList[i].attackEntry.Count)
            {
                sortList[i - 1].isMVP = true;
                break;
            }
            if (sortList[i - 1].deadEntry.Count < sortList[i].deadEntry.Count)
            {
                sortList[i - 1].isMVP = true;
                break;
            }
            sortList[i - 1].isMVP = true;
        }
    }

    /// <summary>
    /// Matches by agent reference against the police entries; IsBandit does the same for bandits.
    /// </summary>
    public bool IsPolice(Agent agent)
    {
        for (int i = 0; i < polices.Count; i++)
        {
            if (polices[i].agent == agent)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsBandit(Agent agent)
    {
        for (int i = 0; i < bandits.Count; i++)
        {
            if (bandits[i].agent == agent)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Credits addCount to the team of battleData. The first call after Begin also plays the
    /// first-blood clip.
    /// </summary>
    public void AddKill(PVPBattleData battleData, int addCount)
    {
        if (IsFirstBlood)
        {
            IsFirstBlood = false;
            SoundMgr.Instance.PlayClip("firstBlood");
        }
        if (battleData.teamType == PVPBattleData.TeamType.Police)
        {
            AddPoliceKill(addCount);
        }
        else if (battleData.teamType == PVPBattleData.TeamType.Bandit)
        {
            AddbanditKill(addCount);
        }
    }

    /// <summary>
    /// Listeners receive the new running total, not the increment.
    /// </summary>
    public void AddPoliceKill(int addCount)
    {
        totalPoliceKill += addCount;
        if (PoliceKillCall != null)
            PoliceKillCall(totalPoliceKill);
    }

    public void AddbanditKill(int addCount)
    {
        totalBanditKill += addCount;
        if (BanditKillCall != null)
            BanditKillCall(totalBanditKill);
    }

    /// <summary>
    /// Searches police before bandits and returns null for an agent in neither team. The kill
    /// readers below expect both agents to be found.
    /// </summary>
    public PVPBattleData GetBattleData(Agent agent)
    {
        for (int i = 0; i < polices.Count; i++)
        {
            if (polices[i].agent == agent)
            {
                return polices[i];
            }
        }
        for (int i = 0; i < bandits.Count; i++)
        {
            if (bandits[i].agent == agent)
            {
                return bandits[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Records one kill. The attacker's combo window is pushed to five seconds past now and its
    /// combo count rises. A single KillInfo instance goes into both the attacker's attackEntry and
    /// the victim's deadEntry, so SetMVP sees it on both sides. HaveDeathCall gets both entries
    /// last.
    /// </summary>
    public void ReadKillInfo(Agent attack, Agent dead, BodyPart part)
    {
        PVPBattleData attackData = GetBattleData(attack);
        attackData.haveKill = true;
        attackData.comboTime = Time.time + 5f;
        attackData.comboNumber++;
        PVPBattleData deadData = GetBattleData(dead);
        PVPBattleData.KillInfo killInfo = new PVPBattleData.KillInfo();
        killInfo.attack = attack;
        killInfo.dead = dead;
        killInfo.killPart = part;
        // Weapon taken from the attacker at kill time.
        killInfo.curWeaponID = attack.WeaponComponent.CurrentWeapon;
        killInfo.time = Time.time;
        attackData.attackEntry.Add(killInfo);
        deadData.deadEntry.Add(killInfo);
        if (HaveDeathCall != null)
            HaveDeathCall(attackData, deadData);
    }

    /// <summary>
    /// Fires PlayerKillCall with the owner's entry, and counts heronKill, only when the attacker is
    /// the owner and a listener is attached.
    /// </summary>
    public void IsPlayerAttack(AgentActionDeath actionDeath)
    {
        if (actionDeath.Attacker.IsOwner && PlayerKillCall != null)
        {
            PlayerKillCall(ownerBattleData);
            heronKill++;
        }
    }

    /// <summary>
    /// Used for the local player's death. Besides the shared kill bookkeeping, it counts heroDeath
    /// and opens the reborn panel with bornTime as the countdown.
    /// </summary>
    public void ReadKillOwner(Agent attack, Agent dead, BodyPart part, float bornTime)
    {
        heroDeath++;
        PVPBattleData attackData = GetBattleData(attack);
        attackData.haveKill = true;
        attackData.comboTime = Time.time + 5f;
        attackData.comboNumber++;
        PVPBattleData deadData = GetBattleData(dead);
        PVPBattleData.KillInfo killInfo = new PVPBattleData.KillInfo();
        killInfo.attack = attack;
        killInfo.dead = dead;
        killInfo.killPart = part;
        killInfo.curWeaponID = attack.WeaponComponent.CurrentWeapon;
        killInfo.time = Time.time;
        attackData.attackEntry.Add(killInfo);
        deadData.deadEntry.Add(killInfo);
        //统计击杀者杀死玩家的次数  
        int killOwnerCount = 0;
        // The new entry was just added, so the count is at least one; a third kill of the player
        // by the same attacker shows 3.
        for (int i = 0; i < attackData.attackEntry.Count; i++)
        {
            if (attackData.attackEntry[i].dead == deadData.agent)
            {
                killOwnerCount++;
            }
        }
        if (HaveDeathCall != null)
            HaveDeathCall(attackData, deadData);
        LoadRebornUI(attackData, killOwnerCount, bornTime);
    }

    /// <summary>
    /// Fields are stored before the load call because UIManager invokes OnLoadReborn later, and
    /// that callback reads them.
    /// </summary>
    public void LoadRebornUI(PVPBattleData attackData, int attackTotalKill, float bornTime)
    {
        attackPlayerData = attackData;
        playerBornTime = bornTime;
        attackPlayerTotalKill = attackTotalKill;
        UIManager.Instance.LoadUI("UI/Prefab/PVPReborn", OnLoadReborn);
    }

    /// <summary>
    /// Fills the panel with the killer's name, level and kill count on this victim, plus the weapon
    /// name and picture read from the killer's agent at load time, then starts the countdown.
    /// </summary>
    private void OnLoadReborn(UIBase obj)
    {
        uiPVPReborn = obj as UIPVPReborn;
        uiPVPReborn.lblKillNumber.text = ConstStringTable.GetNumIntern(attackPlayerTotalKill);
        uiPVPReborn.lblLevel.text = "Lv." + ConstStringTable.GetNumIntern(attackPlayerData.matchData.Level);
        uiPVPReborn.lblName.text = attackPlayerData.matchData.NickName;
        uiPVPReborn.lblGunName.text = attackPlayerData.agent.WeaponComponent.GetCurrentWeapon().WeaponData.WeaponConfig.weaponName;
        UIHelper.SetTexture(uiPVPReborn.txtGun, attackPlayerData.agent.WeaponComponent.GetCurrentWeapon().WeaponData.WeaponConfig.weaponPic, false);
        uiPVPReborn.StartCountDown(playerBornTime);
    }

    /// <summary>
    /// Clearing the reference makes repeated calls do nothing until the next reborn panel loads.
    /// </summary>
    public void CloseRebornSelf()
    {
        if (uiPVPReborn != null)
        {
            uiPVPReborn.Close(20);
            uiPVPReborn = null;
        }
    }

    /// <summary>
    /// Called from NetBattleCollect's band scan once nowGardData has been set.
    /// </summary>
    private void OnLoadPvpUpRand()
    {
        UIManager.Instance.LoadUI("UI/Prefab/PvpUpRand", OnLoadPvpUpRandFinish);
    }

    /// <summary>
    /// A click on the background closes the panel, and pvpUpRandUI keeps its reference.
    /// </summary>
    private void OnLoadPvpUpRandFinish(UIBase obj)
    {
        pvpUpRandUI = obj as UIPVPUpRand;
        pvpUpRandUI.ReFreshUI(nowGardData);
        UIEventListener.Get(pvpUpRandUI.bg).onClick = ClickBgClose;
    }

    private void ClickBgClose(GameObject go)
    {
        pvpUpRandUI.Close(20);
    }
}
