/*
 * Builds the participant list for a PVP match and runs the matching screen. Local mode (MatchType
 * 2) makes robots from the PVPMate row that fits the player's team-mode score, shuffles them and
 * puts the player first. Network mode (MatchType 1) copies both teams from a CSMatchRes and takes
 * the player's side from role_camp. On finish, network mode sends an enter-fight request and
 * enters the scene when the reply arrives, while local mode enters at once. An interrupt or a null
 * reply hands over to the rank screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using rallario;
using Net;
using static Net.HttpHelper;

public class PVPMatchingMgr
{
    private static PVPMatchingMgr instance;
    public int MatchType;
    public List<PVPMatchData> joinList;//大厅匹配到的所有人
    /// <summary>
    /// Set to 9 by Initilize. It must not exceed robotName's length, since robots take names by
    /// index, and it sets each side's cap of (count+1)/2.
    /// </summary>
    public int CreateRobertCount;//创建的机器人数量
    /// <summary>
    /// Sides handed out so far in the current local match; Reset clears them.
    /// </summary>
    private int banditCount; 
    private int policeCount;
    public PVPMatchData PlayerPVPData;

    private UIMatching matchingUI;
    private bool isExist;
    private Action OnLoadFinish;
    /// <summary>
    /// Flips to alternate between the two pvpMaps entries when no level ID is given.
    /// </summary>
    private bool tempEnterMapIndex = false;
    private int curLevelID;

    private int[] pvpMaps = new int[] { 160101,160102};
    private string[] robotName = new string[] { "我投降别杀我", "冲啊二狗子", "还有个活的" , "别跑了兄弟","转角遇子弹","一炮射死你","超级无敌小学生","超级无敌初中生","超级无敌高中生" };
    public PVPMatchingMgr()
    {

    }

    /// <summary>
    /// Created and initialised on first access; Dispose drops it so the next access starts fresh.
    /// </summary>
    public static PVPMatchingMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PVPMatchingMgr();
                instance.Initilize();
            }
            return instance;
        }
    }

    public void Initilize()
    {
        joinList = new List<PVPMatchData>();
        banditCount = 0;
        policeCount = 0;
        CreateRobertCount = 9;
    }

//机器人创建  
    private PVPMatchData CreateRobert(PVPMate mate)
    {
        PVPMatchData matchData = new PVPMatchData();
        // Unity's int Random.Range excludes its upper bound, hence the +1: lvDowm 5 and lvUp 8
        // give levels 5 to 8 inclusive.
        matchData.Score = UnityEngine.Random.Range(mate.pointDownAi, mate.pointUpAi + 1);
        matchData.HP = UnityEngine.Random.Range(mate.hpDown, mate.hpUp + 1);
        matchData.Damage = UnityEngine.Random.Range(mate.damageDowm, mate.damageUp + 1);
        matchData.Level = UnityEngine.Random.Range(mate.lvDowm, mate.lvUp + 1);
        // aiId is a comma list from which one ID is drawn uniformly; an entry that fails to parse
        // leaves AI at 0.
        var aiRan = mate.aiId.Split(',');
        int.TryParse(aiRan[UnityEngine.Random.Range(0, aiRan.Length)], out matchData.AI);
        matchData.TeamType = RandomTeam();
        return matchData;
    }

    private PVPBattleData.TeamType RandomTeam()
    {
        // A coin flip picks the preferred side, which falls back to the other once it holds
        // (CreateRobertCount+1)/2. With 9 robots the cap is 5, so the split ends 5 to 4.
        if (UnityEngine.Random.Range(0,2) >= 1)
        {
            //判断bandit队伍是否满了         
            if(banditCount < (CreateRobertCount + 1) / 2)
            {
                banditCount++;
                return PVPBattleData.TeamType.Bandit;
            }
            else
            {
                policeCount++;
                return PVPBattleData.TeamType.Police;
            }
        }
        else
        {
            if (policeCount < (CreateRobertCount + 1) / 2)
            {
                policeCount++;
                return PVPBattleData.TeamType.Police;
            }
            else
            {
                banditCount++;
                return PVPBattleData.TeamType.Bandit;
            }
        }
    }
    //参与者准备  
    private void ReadyParticipant()
    {
        // Starts from the last PVPMate row, then takes the first row whose pointDowm..pointUp
        // range, inclusive at both ends, holds the stored team-mode score.
        var list = ConfigDataHelper.Query<PVPMate>("select * from " + PVPMate.tableName);
        StorageAthleticsModel localData = LocalStorageMgr.Instance.GetLocalData<StorageAthleticsModel>(GoodsFactory.Types.TFire_Athletics);
        int localScore = localData.GetLocalData(StorageAthleticsModel.AthleticsMode.TeamMode).Score;
        PVPMate mate = list[list.Count - 1];
        for (int i = 0; i < list.Count; i++)
        {
            if (localScore >= list[i].pointDowm && localScore <= list[i].pointUp)
            {
                mate = list[i];
                break;
            }
        }

        //获取武器  
        var gunRan = mate.gun.Split(',');
        // Each comma item is an id:weight pair split into parallel arrays, so gunIdRan[k] is drawn
        // with weight gunWeightRan[k].
        int[] gunIdRan = new int[gunRan.Length];
        int[] gunWeightRan = new int[gunRan.Length];
        SplitTwoArray(gunRan, ref gunIdRan, ref gunWeightRan);

        // 获取警察和匪徒的模型  
        var polRan = mate.rolePolice.Split(',');
        int[] polIdRan = new int[polRan.Length];
        int[] polWeightRan = new int[polRan.Length];
        SplitTwoArray(polRan, ref polIdRan, ref polWeightRan);

        var banRan = mate.roleBandit.Split(',');
        int[] banIdRan = new int[banRan.Length];
        int[] banWeightRan = new int[banRan.Length];
        SplitTwoArray(banRan, ref banIdRan, ref banWeightRan);



        // CreateRobert picks the team before the model is chosen, so each robot's model comes from
        // its own side's list.
        for (int i = 0; i < CreateRobertCount; i++)
        {
            PVPMatchData pvpMatchData = CreateRobert(mate);
            pvpMatchData.WeaponID = gunIdRan[GetIndexByWeight(gunWeightRan)];
            if (pvpMatchData.TeamType == PVPBattleData.TeamType.Police)
                pvpMatchData.RoleID = polIdRan[GetIndexByWeight(polWeightRan)];
            else
                pvpMatchData.RoleID = banIdRan[GetIndexByWeight(banWeightRan)];
            pvpMatchData.NickName = robotName[i];
            joinList.Add(pvpMatchData);
        }
    }

    //根据权重 出先索引 
    private int GetIndexByWeight(int[] weight)
    {
        //获取权重范围  
        float ran = 0;
        // Weights [30,70] sum to 100. A roll of 0.45 becomes 45, which exceeds 30, drops to 15 and
        // lands on index 1. An empty weight array returns 0.
        for (int i = 0; i < weight.Length; i++)
        {
            ran += weight[i];
        }
        //随机权重值  
        float ranValue = UnityEngine.Random.value;
        //转化为武器权重范围值  
        ranValue *= ran;
        //从武器权重占比中 一个个减 判断索引  
        for (int i = 0; i < weight.Length; i++)
        {
            if (ranValue <= weight[i])
            {
                return i;
            }
            ranValue -= weight[i];
        }
        return 0;
    }

    /// <summary>
    /// The caller sizes both arrays to source's length, and each item must contain a colon. A
    /// failed parse stores 0.
    /// </summary>
    private void SplitTwoArray(string[] source, ref int[] array1, ref int[] array2)
    {
        for (int i = 0; i < source.Length; i++)
        {
            var temp = source[i].Split(':');
            int.TryParse(temp[0], out array1[i]);
            int.TryParse(temp[1], out array2[i]);
        }
    }
//打乱列表  
    private void BreakParticipant()
    {
        // Fills each slot from the tail not yet placed (Next's upper bound is exclusive), as in a
        // Fisher-Yates shuffle. It runs before PlayerEnter, so the player stays at index 0.
        System.Random random = new System.Random();
        int randomIndex;
        PVPMatchData temp = null;
        for (int i = 0; i < joinList.Count; i++)
        {
            randomIndex = random.Next(i, joinList.Count);
            if (randomIndex != i)
            {
                temp = joinList[i];
                joinList[i] = joinList[randomIndex];
                joinList[randomIndex] = temp;
            }
        }
    }

//玩家进入列表  
    private void PlayerEnter()
    {
        // With 9 robots one side already holds 5, so the player joins the side of 4 and the teams
        // end 5 to 5.
        PVPMatchData player = new PVPMatchData();
        player.NickName = (string)UserMgr.Instance.GetNickName();
        player.Level = (int)ExpLevelMgr.Instance.heroLevel;
        PlayerPVPData = player;
        player.IsOwner = true;
        if (policeCount >= (CreateRobertCount + 1) / 2)
        {
            player.TeamType = PVPBattleData.TeamType.Bandit;
        }
        else if (banditCount >= (CreateRobertCount + 1) / 2)
        {
            player.TeamType = PVPBattleData.TeamType.Police;
        }

        joinList.Insert(0, player);
    }

//本地机器人匹配  
    private void EnterRobotMatch()
    {
        // Order matters: Reset empties the list and counters, the robots are made and shuffled,
        // then the player is inserted at the front using the final counts.
        Reset();
        ReadyParticipant();
        BreakParticipant();
        PlayerEnter();
    }
    public void LoadUI(Action finish,int levelID)
    {
        MatchType = 2;
        curLevelID = levelID;
        EnterRobotMatch();
        OnLoadFinish = finish;
        if (isExist)
        {
            return;
        }

        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Matching", OnLoadUIMatching);
    }

    private void OnLoadUIMatching(UIBase obj)
    {       
        // AddEvent needs matchingUI, so it runs after the cast.
        matchingUI = obj as UIMatching;
        matchingUI.ClearMatchInfo();
        matchingUI.ShowTheMatch(joinList);
        AddEvent();
        if (OnLoadFinish != null)
            OnLoadFinish();
    }

    //网络匹配 成功加入网络传送的各队 
    public void LoadUI(Action finish, CSMatchRes res, int levelID)
    {
        // Server lists are appended police first, then bandits, without shuffling; role_camp 1
        // means police and any other value bandit.
        MatchType = 1;
        curLevelID = levelID;

        Reset();
        for (int i = 0; i < res.police_ai_data_list.Count; i++)
        {
            PVPMatchData matchData = new PVPMatchData();
            matchData.NickName = res.police_ai_data_list[i].name;
            matchData.Score = res.police_ai_data_list[i].score;
            matchData.HP = res.police_ai_data_list[i].hp;
            matchData.Damage = res.police_ai_data_list[i].damage;
            matchData.Level = res.police_ai_data_list[i].level;
            matchData.AI = res.police_ai_data_list[i].ai_id;
            matchData.WeaponID = res.police_ai_data_list[i].gun_id;
            matchData.RoleID = res.police_ai_data_list[i].model_id;
            matchData.TeamType = PVPBattleData.TeamType.Police;
            joinList.Add(matchData);
        }
        for (int i = 0; i < res.bandit_ai_data_list.Count; i++)
        {
            PVPMatchData matchData = new PVPMatchData();
            matchData.NickName = res.bandit_ai_data_list[i].name;
            matchData.Score = res.bandit_ai_data_list[i].score;
            matchData.HP = res.bandit_ai_data_list[i].hp;
            matchData.Damage = res.bandit_ai_data_list[i].damage;
            matchData.Level = res.bandit_ai_data_list[i].level;
            matchData.AI = res.bandit_ai_data_list[i].ai_id;
            matchData.WeaponID = res.bandit_ai_data_list[i].gun_id;
            matchData.RoleID = res.bandit_ai_data_list[i].model_id;
            matchData.TeamType = PVPBattleData.TeamType.Bandit;
            joinList.Add(matchData);
        }
        PVPMatchData player = new PVPMatchData();
        player.NickName = (string)UserMgr.Instance.GetNickName();
        player.Level = (int)ExpLevelMgr.Instance.heroLevel;
        PlayerPVPData = player;
        player.IsOwner = true;
        player.TeamType = res.role_camp == 1 ? PVPBattleData.TeamType.Police : PVPBattleData.TeamType.Bandit;
        joinList.Insert(0, player);
        OnLoadFinish = finish;
        if (isExist)
        {
            return;
        }

        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Matching", OnLoadNetUIMatching);
    }

    private void OnLoadNetUIMatching(UIBase obj)
    {
        matchingUI = obj as UIMatching;
        matchingUI.ClearMatchInfo();
        matchingUI.ShowTheMatch(joinList);
        AddEvent();
        if (OnLoadFinish != null)
            OnLoadFinish();
    }

    private void AddEvent()
    {
        // Each subscription is undone in RemoveEvent, which therefore needs matchingUI still set.
        HH.AddListener(CSCmdType.CS_ENTER_FIGHT_RES, OnEnterFight);
        matchingUI.MatchingFinish += OnUIMatchingWillClose;
        matchingUI.MatchingInterrupt += Close;
    }

    private void RemoveEvent()
    {
        HH.RemoveListener(CSCmdType.CS_ENTER_FIGHT_RES, OnEnterFight);
        matchingUI.MatchingFinish -= OnUIMatchingWillClose;
        matchingUI.MatchingInterrupt -= Close;
    }

    private void OnUIMatchingWillClose()
    {
        // Network mode waits for the CS_ENTER_FIGHT_RES reply, handled by OnEnterFight, before
        // entering the scene.
        if (MatchType == 1)
        {
            CSEnterFightReq req = new CSEnterFightReq();
            HH.SendMsg(CSCmdType.CS_ENTER_FIGHT_REQ, req);
        }
        else
        {
            EnterScenes();
        }
    }

    private void OnEnterFight(Message message)
    {
        // A null message counts as a failure and returns to the rank screen.
        if (message != null)
        {
            EnterScenes();
        }
        else
        {
            Close();
        }
    }

    //Enter the PVP scenes
    private void EnterScenes()
    {
        // The matching screen closes first. A nonzero curLevelID goes straight to that level.
        // Otherwise the flag flips, so the first such entry uses pvpMaps[0] and the next uses
        // pvpMaps[1].
        CloseSelf();
        if (curLevelID != 0)
        {
            LevelSys.Instance.GotoScene(curLevelID);
        }
        else
        {
            tempEnterMapIndex = !tempEnterMapIndex;
            if (tempEnterMapIndex)
                LevelSys.Instance.GotoScene(pvpMaps[0]);
            else
                LevelSys.Instance.GotoScene(pvpMaps[1]);
        }
    }

    private void Close()
    {
        // CloseSelf is passed as the rank screen's finish callback, so the matching screen closes
        // only once the rank screen has loaded.
        PVPRankMgr.Instance.LoadUI(CloseSelf);
    }

    private void CloseSelf()
    {
        // RemoveEvent runs before matchingUI is nulled because it unsubscribes from that instance.
        RemoveEvent();
        if(matchingUI != null)
        {
            matchingUI.Close(20);
            matchingUI = null;
        }
        isExist = false;
    }

    private void Reset()
    {
        // CreateRobertCount and MatchType stay as they are.
        joinList.Clear();
        banditCount = 0;
        policeCount = 0;
    }

    public  void Dispose()
    {
        // Nulling the instance makes the next Instance access build and Initilize a new manager.
        Reset();
        instance = null;
    }
}
