/*
 * Runs a timed two-team PVP match as a play-mode component. Initialize builds the police and
 * bandit teams from the matching manager and places each member on a spare birth point from the
 * level data. It then marks friends and foes with arrows and subscribes to death, UI-ready and
 * exit messages. Death handlers credit the attacker's team and queue the victim for respawn, and
 * Update drains that queue and clears expired kill combos. Two seconds after the match ends,
 * Update calls ReturnMain, which shows the clearance screen either directly or after an end-fight
 * server round trip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using rallario;
using Net;


    public class PVPBattleComp : ModeCompBase
    {
        /// <summary>
        /// Countdown driver: started in StartTimer once the battle UI has loaded, and ended on
        /// exit, on return to main and on Uninitialize.
        /// </summary>
        private TimeElapse elapse;
        private UILabel lblTime;
        private UIPVPBattleInfo uiBattleInfo;
        private LevelAttr curLevelAttr;
        private PVPBattleMgr m_pvpBattleMgr;
        private int leftTime;
        /// <summary>
        /// Set once game over is detected; Update then accumulates waitTime and calls ReturnMain
        /// after more than 2 seconds.
        /// </summary>
        private bool CanGotoMain;
        private float waitTime;
        private bool isGameOver;
        /// <summary>
        /// Once a clearance screen is shown, Update stops processing combos and respawns.
        /// </summary>
        private bool isClearanceShow;
        /// <summary>
        /// Filled from the level's spare points and indexed police first, then bandits, so it needs
        /// at least polices.Count + bandits.Count entries for GenrateActor to index it.
        /// </summary>
        private List<NormalAttr> birthPoints = new List<NormalAttr>();
        /// <summary>
        /// Maps every spawned agent, the hero included, to its battle data; used to find birth
        /// points and arrows and to credit an attacker's team.
        /// </summary>
        private Dictionary<Agent, PVPBattleData> agentDict = new Dictionary<Agent, PVPBattleData>();
        /// <summary>
        /// Replaced in Initialize by the level's lifeTimeInS.
        /// </summary>
        private int gameTime = 900;

        /// <summary>
        /// Respawn delay in seconds after any death.
        /// </summary>
        private float waitBornTime = 5.0f;
        /// <summary>
        /// Parallel to bornTimeList: bornAgentList[i] respawns once Time.time reaches
        /// bornTimeList[i]; both are always added and removed together.
        /// </summary>
        private List<Agent> bornAgentList = new List<Agent>();
        private List<float> bornTimeList = new List<float>();
        public override void Initialize()
        {
            base.Initialize();
            SdkSys.Instance.RequestPush("pvpPush", LevelSys.Instance.GetCurLevelID().ToString());
            DataStatistics.StatisticsPvpEnter(ChapterState.LoadFinish);
            m_type = ModeComponentType.COMP_PVPBATTLE;
            curLevelAttr = LevelSys.Instance.GetCurLevelAttr();
            gameTime = curLevelAttr.lifeTimeInS;

            elapse = new TimeElapse();

            m_pvpBattleMgr = PVPBattleMgr.Instance;
            // Fills the manager's polices and bandits lists, which GenrateActor and SetFriend read
            // below.
            m_pvpBattleMgr.AllocateTeam(PVPMatchingMgr.Instance.joinList, PVPMatchingMgr.Instance.MatchType);

            //全部队伍创建完成后销毁匹配管理器
            PVPMatchingMgr.Instance.Dispose();
            m_pvpBattleMgr.Begin();


            // Resets spawn state before birth points and actors are rebuilt.
            birthPoints.Clear();
            bornAgentList.Clear();
            bornTimeList.Clear();

            #region preload
            Dictionary<int, int> modelMap = new Dictionary<int, int>();
            LevelObjectMgr.Instance.AddExtPreloadInfo(modelMap, LevelSys.Instance.GetHero().Transform.position);
            #endregion

            // Order matters: birth points must exist before GenrateActor indexes them, and
            // SetFriend reads the agents GenrateActor creates.
            isGameOver = false;
            GenerateBirthPoints();
            GenrateActor();
            SetFriend();
            // The match timer only starts after this message leads to the PVP battle UI loading.
            Messenger.AddListener("MSG_BATTLEUI_INITED", onMSG_BATTLEUI_INITED);
            Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
            Messenger.AddListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
            Messenger.AddListener("MSG_PVP_SET_EXIT", ClickExit);
            HttpHelper.HH.AddListener(CSCmdType.CS_END_FIGHT_RES, OnEndFightRes);
        }

        public override void Uninitialize()
        {
            elapse.End();

            // Agents still waiting to respawn are uninitialized here, since Update will no longer
            // drain the queue.
            for (int i = 0; i < bornAgentList.Count; i++)
            {
                bornAgentList[i].UnInitialize();
            }
            bornAgentList.Clear();
            base.Uninitialize();

            m_pvpBattleMgr = null;
            Messenger.RemoveListener("MSG_BATTLEUI_INITED", onMSG_BATTLEUI_INITED);
            Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
            Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
            Messenger.RemoveListener("MSG_PVP_SET_EXIT", ClickExit);
            HttpHelper.HH.RemoveListener(CSCmdType.CS_END_FIGHT_RES, OnEndFightRes);
        }


        /// <summary>
        /// Queues the dead agent for respawn even after game over; for example, a death at
        /// Time.time 40 respawns at 45. Kills are credited only while the match is running.
        /// </summary>
        private void onMSG_PLAYER_DEATH(Agent agent, AgentActionDeath actionDeath)
        {
            bornAgentList.Add(agent);
            bornTimeList.Add(Time.time + waitBornTime);
            if (!isGameOver)
            {
                CheckAttackTeam(actionDeath.Attacker);
                //射击者给重生者所在队伍增加击杀数,推送死亡和击杀信息
                m_pvpBattleMgr.ReadKillOwner(actionDeath.Attacker, agent, actionDeath.BodyPart, waitBornTime);
                // Passing false puts the battle manager into its reborn state; WaitToBorn later
                // passes true and re-shows the grid.
                BattleMgr.Ins.ProccessPVPReborn(false);
                uiBattleInfo.Grid.SetActive(false);
            }

            PVPBattleData pvpBattleData;
            // The arrow stays hidden until ResetToBorn shows it again.
            if (agentDict.TryGetValue(agent, out pvpBattleData))
            {
                pvpBattleData.arrow.SetActive(false);
            }

            // false marks a kill-driven check, while TimeOver passes true; the isGameOver guard
            // keeps EnterGameOver to a single run.
            if (m_pvpBattleMgr.CheckGameOver(false) && !isGameOver)
            {
                EnterGameOver();
                CanGotoMain = true;
            }
        }

        /// <summary>
        /// Same queue and game-over check as the player death handler, but kill info is recorded
        /// through ReadKillInfo and a kill by the hero is checked.
        /// </summary>
        private void onMSG_ENEMY_DEATH(Agent agent, AgentActionDeath actionDeath)
        {
            bornAgentList.Add(agent);
            bornTimeList.Add(Time.time + waitBornTime);
            if (!isGameOver)
            {
                CheckAttackTeam(actionDeath.Attacker);
                m_pvpBattleMgr.ReadKillInfo(actionDeath.Attacker, agent, actionDeath.BodyPart);
                //主角击杀判断
                m_pvpBattleMgr.IsPlayerAttack(actionDeath);
            }


            PVPBattleData pvpBattleData;
            if (agentDict.TryGetValue(agent, out pvpBattleData))
            {
                pvpBattleData.arrow.SetActive(false);
            }

            if (m_pvpBattleMgr.CheckGameOver(false) && !isGameOver)
            {
                EnterGameOver();
                CanGotoMain = true;
            }
        }

        /// <summary>
        /// Called from Update when a queued respawn time passes; the agent is first moved back to
        /// its birth point.
        /// </summary>
        private void WaitToBorn(Agent agent)
        {
            ResetToBorn(agent);

            if (agent.IsOwner)
            {
                // The hero revives through LevelSys and restores the battle UI hidden at death.
                LevelSys.Instance.Realive();
                m_pvpBattleMgr.CloseRebornSelf();
                BattleMgr.Ins.ProccessPVPReborn(true);
                uiBattleInfo.Grid.SetActive(true);
            }
            else
            {
                agent.Realive();

                //重置装备
                PVPBattleData pvpBattleData;
                agentDict.TryGetValue(agent, out pvpBattleData);
                //重置武器数据
                agent.WeaponComponent.SwitchWeapons(pvpBattleData.matchData.WeaponID / 1000);
                agent.WeaponComponent.GetCurrentWeapon().SetDamage(pvpBattleData.matchData.Damage);

                Messenger.Broadcast<Agent>("MSG_ENEMY_BORN", agent);
            }
        }

        /// <summary>
        /// Agents not in agentDict are left untouched. The GameObject is disabled while it is
        /// teleported and then re-enabled, and the desired rotation is synced to the birth point's
        /// facing.
        /// </summary>
        public void ResetToBorn(Agent agent)
        {
            PVPBattleData pvpBattleData;
            if (agentDict.TryGetValue(agent, out pvpBattleData))
            {
                pvpBattleData.arrow.SetActive(true);
                agent.GameObject.SetActive(false);
                Utility_GameObject.SetObjectPosion(agent.GameObject, pvpBattleData.birthPoint.Position, pvpBattleData.birthPoint.Rotate, pvpBattleData.birthPoint.Scale);
                agent.BlackBoard.Desires.Rotation = agent.Transform.rotation;
                agent.GameObject.SetActive(true);
            }
        }

        public void onMSG_BATTLEUI_INITED()
        {
            BattleMgr.Ins.ShowPVPPanel();
            // OnLoadPVPBattle runs when this prefab finishes loading.
            UIManager.Instance.LoadUI("UI/Prefab/PVPBattle", OnLoadPVPBattle);
        }

        private void OnLoadPVPBattle(UIBase obj)
        {
            uiBattleInfo = obj as UIPVPBattleInfo;

            // The label must be fetched before StartTimer, because elapse.Begin receives it.
            lblTime = uiBattleInfo.GetMatchTimeLabel();
            uiBattleInfo.SetTotalKill(m_pvpBattleMgr.needTotalKill);
            m_pvpBattleMgr.AddPoliceKill(0);
            m_pvpBattleMgr.AddbanditKill(0);

            //step1.开始倒计时

            StartTimer(gameTime);
        }

        /// <summary>
        /// 倒计时开启
        /// </summary>
        public void StartTimer(int lTime)
        {
            if (elapse != null)
            {
                leftTime = lTime;
                // Counts down from lTime seconds (900 unless the level sets lifeTimeInS), drives
                // lblTime and calls TimeOver at the end; nothing happens if elapse is null.
                elapse.Begin(leftTime, lblTime, TimeOver);
            }
        }

        /// <summary>
        /// 进入gameOver流程
        /// </summary>
        public void EnterGameOver()
        {
            // Set first so that later death messages skip kill crediting and cannot trigger game
            // over again.
            isGameOver = true;
            m_pvpBattleMgr.BattleCollect();
        }

        private void TimeOver()
        {
            // true marks the time-out check; game over still depends on the manager's verdict.
            if (m_pvpBattleMgr.CheckGameOver(true) && !isGameOver)
            {
                EnterGameOver();
                CanGotoMain = true;
            }
        }

        /// <summary>
        /// Police take birth points 0 to polices.Count-1 and bandits follow; with 3 police and 3
        /// bandits, bandits use points 3 to 5.
        /// </summary>
        private void GenrateActor()
        {
            for (int i = 0; i < m_pvpBattleMgr.polices.Count; i++)
            {
                CreateEnemy(m_pvpBattleMgr.polices[i], birthPoints[i]);
            }
            for (int i = 0; i < m_pvpBattleMgr.bandits.Count; i++)
            {
                CreateEnemy(m_pvpBattleMgr.bandits[i], birthPoints[i + m_pvpBattleMgr.polices.Count]);
            }
        }

        /// <summary>
        /// The team that contains the hero takes the hero's Team value and gets green arrows, and
        /// the other team gets red ones. The hero's own entry also receives an arrow.
        /// </summary>
        public void SetFriend()
        {
            Agent Owner = LevelSys.Instance.GetHero();
            if (m_pvpBattleMgr.IsPolice(Owner))
            {
                for (int i = 0; i < m_pvpBattleMgr.polices.Count; i++)
                {
                    m_pvpBattleMgr.polices[i].agent.Team = Owner.Team;
                    m_pvpBattleMgr.polices[i].arrow = AddArrow(m_pvpBattleMgr.polices[i].agent.Transform, true);
                }
                for (int i = 0; i < m_pvpBattleMgr.bandits.Count; i++)
                {
                    m_pvpBattleMgr.bandits[i].arrow = AddArrow(m_pvpBattleMgr.bandits[i].agent.Transform, false);
                }
            }
            else
            {
                for (int i = 0; i < m_pvpBattleMgr.polices.Count; i++)
                {
                    m_pvpBattleMgr.polices[i].arrow = AddArrow(m_pvpBattleMgr.polices[i].agent.Transform, false);
                }
                for (int i = 0; i < m_pvpBattleMgr.bandits.Count; i++)
                {
                    m_pvpBattleMgr.bandits[i].agent.Team = Owner.Team;
                    m_pvpBattleMgr.bandits[i].arrow = AddArrow(m_pvpBattleMgr.bandits[i].agent.Transform, true);
                }
            }
        }

        public GameObject AddArrow(Transform parent, bool IsFriend)
        {
            // Loads and instantiates the prefab on every call; the result is parented to the agent
            // 2.5 units above it at double scale.
            GameObject arrow = GameObject.Instantiate(Resources.Load("Prefabs/Effect/AentArrow")) as GameObject;
            UnGfx.Attach(parent, arrow.transform);
            arrow.transform.localPosition = new Vector3(0, 2.5f, 0);
            arrow.transform.localScale = Vector3.one * 2.0f;
            // The prefab's "red" and "green" children are toggled so that exactly one of them
            // shows.
            arrow.transform.Find("red").gameObject.SetActive(!IsFriend);
            arrow.transform.Find("green").gameObject.SetActive(IsFriend);

            return arrow;
        }

        private void GenerateBirthPoints()
        {
            LevelDataInfo levelInfo = LevelBatchDataCenter.CreateLevelObjectWithFile(curLevelAttr.levelDataName);
            // A missing level file or spare-point array leaves birthPoints empty.
            if (levelInfo != null && levelInfo.sparePoints != null)
            {
                for (int i = 0; i < levelInfo.sparePoints.Length; i++)
                {
                    birthPoints.Add(levelInfo.sparePoints[i]);
                }
            }
        }


        /// <summary>
        /// 英雄只需要初始化队伍数据
        /// </summary>
        /// <param name="pvpBattleData"></param>
        /// <param name="birth"></param>
        private void CreateEnemy(PVPBattleData pvpBattleData, NormalAttr birth)
        {
            // The hero already exists, so only its team data, birth point and position are set.
            if (pvpBattleData.matchData.IsOwner)
            {
                Agent hero = LevelSys.Instance.GetHero();
                pvpBattleData.birthPoint = birth;

                pvpBattleData.agent = hero;
                agentDict.Add(hero, pvpBattleData);
                hero.GameObject.SetActive(false);
                Utility_GameObject.SetObjectPosion(hero.GameObject, birth.Position, birth.Rotate, birth.Scale);
                hero.BlackBoard.Desires.Rotation = hero.Transform.rotation;
                hero.GameObject.SetActive(true);
            }
            else
            {
                // HP comes from the match data instead of the role defaults.
                RoleAttr attr = RoleAttr.Create(pvpBattleData.matchData.RoleID, false).Clone() as RoleAttr;
                attr.EAttr.hp = pvpBattleData.matchData.HP;

                GunData gunData = new GunData();
                // The weapon id is split as WeaponID / 1000 and WeaponID % 1000; the same quotient
                // is used for SwitchWeapons below and in WaitToBorn.
                gunData.EnemyInit(pvpBattleData.matchData.WeaponID / 1000, pvpBattleData.matchData.WeaponID % 1000);
                attr.defaultWeapons.Add(gunData);

                Agent enemyObj = LevelSys.Instance.CreateEnemy(attr, birth.Position);

                //重置武器数据
                enemyObj.WeaponComponent.SwitchWeapons(pvpBattleData.matchData.WeaponID / 1000);
                enemyObj.WeaponComponent.GetCurrentWeapon().SetDamage(pvpBattleData.matchData.Damage);

                // Moves the weapon hand onto the agent's own layer.
                UnGfx.SetLayerRecursively(enemyObj.WeaponComponent.hand, enemyObj.GameObject.layer);
                pvpBattleData.birthPoint = birth;

                pvpBattleData.agent = enemyObj;

                // The enemy AI component, if present, is replaced with ComponentRobot and given a
                // very large disappearTime.
                var AI = enemyObj.gameObject.GetComponent<ComponentEnemy>();
                if (AI != null)
                {
                    UnityEngine.Object.Destroy(AI);
                    enemyObj.gameObject.AddComponent<ComponentRobot>();
                    enemyObj.BlackBoard.BaseSetup.disappearTime = 999999.0f;
                }
                // The sensors component is swapped for the PVP version and assigned back to the
                // agent, so the agent's reference points at the new component.
                var SensorsCom = enemyObj.gameObject.GetComponent<ComponentSensors>();
                if (SensorsCom != null)
                {
                    UnityEngine.Object.Destroy(SensorsCom);
                    PvPComponentSensors newScom = enemyObj.gameObject.AddComponent<PvPComponentSensors>();
                    enemyObj.SensorsComponent = newScom;
                }
                // Dictionary.Add throws on a duplicate agent, so each agent must be created only
                // once.
                agentDict.Add(enemyObj, pvpBattleData);
                enemyObj.GameObject.SetActive(false);
                Utility_GameObject.SetObjectPosion(enemyObj.GameObject, birth.Position, birth.Rotate, birth.Scale);
                enemyObj.GameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Attackers that are not in agentDict credit no kill.
        /// </summary>
        private void CheckAttackTeam(Agent agent)
        {
            PVPBattleData pvpBattleData;
            if (agentDict.TryGetValue(agent, out pvpBattleData))
            {
                m_pvpBattleMgr.AddKill(pvpBattleData, 1);
            }
        }

        public override void Update()
        {
            // waitTime is never reset, so ReturnMain runs at most once during this component's
            // life.
            if (CanGotoMain)
            {
                waitTime += Time.deltaTime;
                if (waitTime > 2)
                {
                    elapse.End();
                    CanGotoMain = false;
                    ReturnMain();
                    return;
                }
            }
            if (isClearanceShow)
            {
                return;
            }
            var etor = agentDict.GetEnumerator();
            while (etor.MoveNext())
            {
                // A combo ends once Time.time passes comboTime, which resets the count and the
                // haveKill flag.
                if (etor.Current.Value.haveKill)
                {
                    //增加连击清除逻辑
                    if (etor.Current.Value.comboTime < Time.time)
                    {
                        etor.Current.Value.comboNumber = 0;
                        etor.Current.Value.haveKill = false;
                    }
                }
            }

            // Iterates backwards so that RemoveAt on both parallel lists does not skip entries.
            for (int i = bornAgentList.Count - 1; i >= 0; i--)
            {
                if (bornTimeList[i] <= Time.time)
                {
                    WaitToBorn(bornAgentList[i]);
                    bornAgentList.RemoveAt(i);
                    bornTimeList.RemoveAt(i);
                }
            }

        }

        private void ReturnMain()
        {
            birthPoints.Clear();
            bornAgentList.Clear();
            bornTimeList.Clear();

            // Gold and exp from the level are granted before either branch, whatever the outcome.
            DataStatistics.changeType = ChangeType.PvpReward;
            CurrencyMgr.Instance.AddGold(curLevelAttr.rewardGold);
            ExpLevelMgr.Instance.AddExp(curLevelAttr.rewardExp);
            // Match type 2 goes straight to the clearance screen; any other type first reports the
            // result to the server, and OnEndFightRes then loads the screen.
            if (m_pvpBattleMgr.matchType == 2)
            {
                UIManager.Instance.LoadUI("UI/Prefab/PVPClearance", OnLoadUI);
            }
            else
            {
                CSEndFightReq cs = new CSEndFightReq();
                cs.is_victory = m_pvpBattleMgr.IsOwnWin;
                // Kill and death counts are the sizes of the owner's attack and death entry lists.
                cs.kill_num = m_pvpBattleMgr.ownerBattleData.attackEntry.Count;
                cs.die_num = m_pvpBattleMgr.ownerBattleData.deadEntry.Count;
                HttpHelper.HH.SendMsg(CSCmdType.CS_END_FIGHT_REQ, cs);
            }
        }
        private void OnEndFightRes(Net.Message message)
        {
            // A null response skips the clearance screen and calls GotoScene(0).
            if (message != null)
            {
                CSEndFightRes res = message.Body<CSEndFightRes>();
                m_pvpBattleMgr.NetBattleCollect(res.score, res.total_score);
                UIManager.Instance.LoadUI("UI/Prefab/PVPClearance", OnLoadUI);
            }
            else
            {
                HallSys.Instance.GotoScene(0);
            }
        }
        private void OnLoadUI(UIBase obj)
        {
            // Hides the battle UI, freezes Update through isClearanceShow, and stops all AI before
            // the results are filled in.
            uiBattleInfo.gameObject.SetActive(false);
            isClearanceShow = true;
            AISystem.Instance.StopAllAI();
            BattleMgr.Ins.Show(false);
            UIPVPClearance ui = obj as UIPVPClearance;
            ui.SetTitle(m_pvpBattleMgr.IsOwnWin);
            ui.SetPoliceKill(m_pvpBattleMgr.totalPoliceKill);
            ui.SetBanditKill(m_pvpBattleMgr.totalBanditKill);
            ui.SetTeamKill(m_pvpBattleMgr.polices, m_pvpBattleMgr.bandits);

            ui.SetReward(curLevelAttr.rewardExp, curLevelAttr.rewardGold, m_pvpBattleMgr.AddScore);

            if (!m_pvpBattleMgr.IsOwnWin)
            {
                SdkSys.Instance.RequestPush("pvpagainst_failPush", LevelPatternMgr.Instance.GetNormalLevelID());
                ui.goDrop.SetActive(false);
            }
            else
            {
                // A win rolls the level's drop only when randomReward is positive, its config
                // exists and the rolled count is positive; the item is then shown and granted.
                int dropID = curLevelAttr.randomReward;
                DropConfig dropConfig = null;
                if (dropID > 0)
                {
                    dropConfig = ConfigDataHelper.GetConfigDataById<DropConfig>(DropConfig.tableName, curLevelAttr.randomReward);
                }
                if (dropConfig != null)
                {
                    GoodsFactory.GoodsStandard dropItem = GetDropItem(dropConfig);
                    if (dropItem.Number > 0)
                    {
                        string content = GoodsFactory.GetGoodsName(dropItem) + "*" + dropItem.Number;
                        ui.SetDrop(GoodsFactory.GetIconName(dropItem), content);
                        GoodsFactory.AddGoods(dropItem);
                    }
                    else
                    {
                        ui.goDrop.SetActive(false);
                    }
                }
                else
                {
                    ui.goDrop.SetActive(false);
                }
            }
            Messenger.Broadcast("MSG_PVP_BATTLE_FINISH");
            if (m_pvpBattleMgr.IsOwnWin)
                DataStatistics.StatisticsPvpInfor(PvpState.Success, (int)m_pvpBattleMgr.matchData.Score, m_pvpBattleMgr.heronKill, m_pvpBattleMgr.heroDeath);
            else
                DataStatistics.StatisticsPvpInfor(PvpState.Failer, (int)m_pvpBattleMgr.matchData.Score, m_pvpBattleMgr.heronKill, m_pvpBattleMgr.heroDeath);
        }

        /// <summary>
        /// 计算奖励
        /// </summary>
        /// <returns></returns>
        private GoodsFactory.GoodsStandard GetDropItem(DropConfig dropConfig)
        {
            //掉落
            int sumWeight = dropConfig.weight1;
            // Weighted pick over five slots using cumulative bounds. With weights 10, 20, 0, 0, 70
            // the sum is 100 and the roll is 1 to 100: 1 to 10 gives slot 1, 11 to 30 gives slot
            // 2, and 31 to 100 passes the equal bounds of slots 3 and 4 and falls to slot 5.
            sumWeight += dropConfig.weight2;
            sumWeight += dropConfig.weight3;
            sumWeight += dropConfig.weight4;
            sumWeight += dropConfig.weight5;

            GoodsFactory.GoodsStandard standardInfo = new GoodsFactory.GoodsStandard();

            // Unity's integer Random.Range excludes the maximum, hence the + 1. With all weights
            // zero the roll is 1, which no bound reaches, so slot 5 is returned.
            int rdm = UnityEngine.Random.Range(1, sumWeight + 1);
            if (rdm <= dropConfig.weight1)
            {
                standardInfo.GoodsID = dropConfig.id1;
                standardInfo.GoodsType = (GoodsFactory.Types)dropConfig.type1;
                standardInfo.Number = dropConfig.num1;
            }
            else if (rdm <= dropConfig.weight1 + dropConfig.weight2)
            {
                standardInfo.GoodsID = dropConfig.id2;
                standardInfo.GoodsType = (GoodsFactory.Types)dropConfig.type2;
                standardInfo.Number = dropConfig.num2;
            }
            else if (rdm <= dropConfig.weight1 + dropConfig.weight2 + dropConfig.weight3)
            {
                standardInfo.GoodsID = dropConfig.id3;
                standardInfo.GoodsType = (GoodsFactory.Types)dropConfig.type3;
                standardInfo.Number = dropConfig.num3;
            }
            else if (rdm <= dropConfig.weight1 + dropConfig.weight2 + dropConfig.weight3 + dropConfig.weight4)
            {
                standardInfo.GoodsID = dropConfig.id4;
                standardInfo.GoodsType = (GoodsFactory.Types)dropConfig.type4;
                standardInfo.Number = dropConfig.num4;
            }
            else
            {
                standardInfo.GoodsID = dropConfig.id5;
                standardInfo.GoodsType = (GoodsFactory.Types)dropConfig.type5;
                standardInfo.Number = dropConfig.num5;
            }

            return standardInfo;
        }

        /// <summary>
        /// 战斗中退出结算
        /// </summary>
        public void ClickExit()
        {
            // Sets isGameOver so deaths stop crediting kills, but leaves CanGotoMain unset, so
            // ReturnMain and its gold and exp grants never run.
            elapse.End();
            isGameOver = true;
            UIManager.Instance.LoadUI("UI/Prefab/PVPClearance", ExiteLoadFinish);
        }
        public void ExiteLoadFinish(UIBase obj)
        {
            uiBattleInfo.gameObject.SetActive(false);
            isClearanceShow = true;
            AISystem.Instance.StopAllAI();
            BattleMgr.Ins.Show(false);
            UIPVPClearance ui = obj as UIPVPClearance;
            ui.SetTitle(m_pvpBattleMgr.IsOwnWin);
            ui.SetPoliceKill(m_pvpBattleMgr.totalPoliceKill);
            ui.SetBanditKill(m_pvpBattleMgr.totalBanditKill);
            ui.SetTeamKill(m_pvpBattleMgr.polices, m_pvpBattleMgr.bandits);
            // Rewards show as zero on exit and no drop is rolled; on a win goDrop is left as it
            // is.
            ui.SetReward(0, 0, 0);
            if (!m_pvpBattleMgr.IsOwnWin)
            {
                SdkSys.Instance.RequestPush("pvpagainst_failPush", LevelPatternMgr.Instance.GetNormalLevelID());
                ui.goDrop.SetActive(false);
            }
            Messenger.Broadcast("MSG_PVP_BATTLE_FINISH");
            if (m_pvpBattleMgr.IsOwnWin)
                DataStatistics.StatisticsPvpInfor(PvpState.Success, (int)m_pvpBattleMgr.matchData.Score, m_pvpBattleMgr.heronKill, m_pvpBattleMgr.heroDeath);
            else
                DataStatistics.StatisticsPvpInfor(PvpState.Failer, (int)m_pvpBattleMgr.matchData.Score, m_pvpBattleMgr.heronKill, m_pvpBattleMgr.heroDeath);

        }
    }
