/*
 * Runs endless-mode spawning. Initialize loads the level's endless rows from the saved entry wave
 * onward, and GenerateEnemys walks them in id order, spawning the current wave round by round.
 * Each enemy death updates the per-round live counts and then does one of three things: it
 * releases more rows, ends the wave when the level reports every enemy dead, or broadcasts the
 * start of clearance. A wave end starts a 6-second TimeElapse, and its OnTimeOver advances curWave
 * and spawns again. Initialize must run before any death arrives, because it fills the row list,
 * the birth points and the clearance component that the handlers read.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndlessEnemyMgrComp : ModeCompBase
{
    /// <summary>
    /// Live enemy count per round number. CreateEnemy adds one, the death handler takes one away,
    /// and GenerateEnemys compares these counts with a row's enemyNumber.
    /// </summary>
    private Dictionary<int, int> roundCount = new Dictionary<int, int>();
    /// <summary>
    /// Round of each agent spawned here, so that its death lowers the right entry of roundCount.
    /// </summary>
    private Dictionary<Agent, int> roundEnemys = new Dictionary<Agent, int>();
    /// <summary>
    /// Minimum distance from the hero that CreateEnemy tries to keep when it picks a random birth
    /// point.
    /// </summary>
    private float MinDist = 10f;

    /// <summary>
    /// Endless rows still to spawn, in id order. Below the final wave, used rows are removed from
    /// the front; at the final wave they are kept and read from curWaveIndex.
    /// </summary>
    private List<LevelEndless> waveLessConfigs;
    private LevelSys levelSys;
    private LevelAttr levelAttr;
    private List<Agent> waveEnemys;
    private int curWave = 1;
    private int curRound = 1;
    private EndlessClearanceComp endlessComp;
    /// <summary>
    /// Starts as the number of loaded rows and drops by one on every CreateEnemy call.
    /// </summary>
    private int enemyCount;
    /// <summary>
    /// Set when all of the final wave's rows have been used. It halts GenerateEnemys and lets the
    /// next death that empties the level end the wave.
    /// </summary>
    private bool bNextWave;
    private int maxWave;
    private int curWaveIndex;
    private List<NormalAttr> birthPoints = new List<NormalAttr>();
    private TimeElapse elapse = new TimeElapse();
    private List<Coroutine> routines = new List<Coroutine>();

    public override void Initialize()
    {
        m_type = ModeComponentType.COMP_ENEMYMGR;
        levelSys = LevelSys.Instance;
        levelAttr = levelSys.GetCurLevelAttr();
        StorageModel enterWave = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_Enter_Wave);
        // Saved entry wave, or 1 when nothing is saved.
        curWave = !string.IsNullOrEmpty(enterWave.SaveValue) ? int.Parse(enterWave.SaveValue) : 1;
        // The query returns only the row with the highest id, so maxWave becomes that row's wave.
        string sql = string.Format("select * from {0} where levelId = {1} order by id desc limit 1", LevelEndless.tableName, levelAttr.id);
        List<LevelEndless> maxList = ConfigDataHelper.Query<LevelEndless>(sql);
        if (maxList.Count > 0)
        {
            maxWave = maxList[maxList.Count - 1].wave;
        }

        // Clamping keeps the query from coming back empty when the saved wave is past the last
        // configured one; e.g. saved wave 12 with maxWave 10 loads the wave-10 rows.
        int queryWave = curWave;
        if (queryWave > maxWave)
        {
            queryWave = maxWave;
        }
        sql = string.Format("select * from {0} where levelId = {1} and wave >= {2} order by id", LevelEndless.tableName, levelAttr.id, queryWave);
        waveLessConfigs = ConfigDataHelper.Query<LevelEndless>(sql);
        if (waveLessConfigs == null)
        {
            return;
        }

        enemyCount = waveLessConfigs.Count;
        roundCount[0] = 0;
        GenerateBirthPoints();    
        DataStatistics.StatisticsEndlessEnemyBatchState(curWave, EnemyBatchState.Born);
        // The first batch is spawned before the listeners and the seed below are set, and before
        // endlessComp is fetched; GenerateEnemys uses none of them.
        GenerateEnemys();
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        Messenger.AddListener<bool>("MSG_LEVEL_CLEARANCE", onMSG_LEVEL_CLEARANCE);
        UnityEngine.Random.seed = (int)Time.time;
        BattleMgr.Ins.SetEndlessWave(curWave);
        endlessComp = levelSys.GetPlayMode().GetComponent<EndlessClearanceComp>(ModeComponentType.COMP_CLEARANCE);
        levelSys.SetEnemysTarget(levelSys.GetHero());
    }

    public override void Uninitialize()
    {
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        Messenger.RemoveListener<bool>("MSG_LEVEL_CLEARANCE", onMSG_LEVEL_CLEARANCE);
        for (int i = 0; i < routines.Count; ++i)
        {
            Client.StopMonoCoroutine(routines[i]);
        }
        routines.Clear();
        levelSys.SetEnemysTarget(null);
        if (elapse != null)
        {
            elapse.End();
            elapse = null;
        }     
    }

    public bool IsAllEnemyDie()
    {
        // True only when no rows remain, the level has no living enemy, and every loaded row has
        // gone through CreateEnemy.
        return waveLessConfigs.Count == 0 && levelSys.IsAllEnemyDied() && enemyCount == 0;
    }

    // The run has ended: no next wave comes.
    private void onMSG_LEVEL_CLEARANCE(bool bSucc)
    {
        elapse.End();
    }

    private void onMSG_ENEMY_DEATH(Agent enemy, AgentActionDeath info)
    {
        if (IsAllEnemyDie())
        {
            Messenger.Broadcast<bool>("MSG_LEVEL_BEGIN_CLEARANCE", true);
            return;
        }

        if (roundEnemys.ContainsKey(enemy))
        {
            roundCount[roundEnemys[enemy]] -= 1;
        }
        if (levelSys.IsAllEnemyDied())
        {
            // A wave ends when the level is empty and either the next row belongs to a later wave
            // or bNextWave marks the final wave's rows as used up.
            if (waveLessConfigs[0].wave > curWave || bNextWave)
            {
                EndlessComp endlessComp = levelSys.GetPlayMode().GetComponent<EndlessComp>(ModeComponentType.COMP_ENDLESS);
                endlessComp.SaveMaxWave(curWave);

                this.endlessComp.StopTimer();
                // Every fifth wave (5, 10, 15...) updates the entry score and saves the following
                // wave; e.g. clearing wave 10 saves 11.
                if (curWave %5 == 0)
                {
                    endlessComp.UpdateEnterScore();
                    endlessComp.SaveEndlessWave(curWave + 1);
                }
                elapse.Begin(6, OnTimeOver, false, true);


                DataStatistics.StatisticsEndlessEnemyBatchState(curWave, EnemyBatchState.Death);
                Messenger.Broadcast<int>("MSG_ENDLESS_ENEMY_BATCH_OVER", curWave);            

                // Cleared so that the final wave's rows can spawn again when OnTimeOver calls
                // GenerateEnemys.
                bNextWave = false;
                return;     
            }
        }
        // Rows of a later wave wait for the wave end; otherwise the death may release more rows of
        // the current wave.
        if (waveLessConfigs.Count > 0 && waveLessConfigs[0].wave > curWave)
        {
            return;
        }
        GenerateEnemys();
    }


    private void OnTimeOver()
    {
        curWave++;

        BattleMgr.Ins.ShowWaveHint(curWave);
        GenerateEnemys();
        DataStatistics.StatisticsEndlessEnemyBatchState(curWave, EnemyBatchState.Born);

        endlessComp.ResetTimer();
    }
    private void GenerateBirthPoints()
    {
        LevelDataInfo levelInfo = LevelBatchDataCenter.CreateLevelObjectWithFile(levelSys.GetCurLevelAttr().levelDataName);
        if (levelInfo != null && levelInfo.sparePoints != null)
        {
            for (int i = 0; i < levelInfo.sparePoints.Length; ++i)
            {
                birthPoints.Add(levelInfo.sparePoints[i]);
            }
        }    
    }

    private void GenerateEnemys()
    {
        int index = 0;
        // Resumes from curWaveIndex, which is nonzero only at the final wave, where rows are not
        // removed.
        int i = curWaveIndex;
        int birthPoint = -1;
        for ( ; i < waveLessConfigs.Count; ++i)
        {
            LevelEndless endlessConfig = waveLessConfigs[i];
            // Stops at a later wave, or at a later-round row while the current round still has
            // more live enemies than the row's enemyNumber (the list's first row is exempt), or
            // once bNextWave is set. E.g. enemyNumber 2 with 3 alive waits; after one death, 2
            // alive, the row spawns.
            if (endlessConfig.wave > curWave || ((endlessConfig.round > curRound && endlessConfig.enemyNumber < GetRoundCount(curRound) && i != 0) || bNextWave))
            {
                break;
            }
            // Applies the same live-count threshold to the round before the current one.
            if (endlessConfig.enemyNumber < GetRoundCount(curRound - 1))
            {
                break;
            }
            // The row's round becomes current, so later rows' checks and CreateEnemy's tally use
            // it.
            curRound = endlessConfig.round;
            List<int> enemys = Utility.Str2IntList(waveLessConfigs[i].enemy);
            int enemyIdx = 0;
            if (enemys.Count > 1)
            {
                enemyIdx = UnityEngine.Random.Range(0, enemys.Count);
            }
            index = waveLessConfigs[i].birthPoint;
            // A birth broadcast goes out only when the point differs from the previous row's in
            // this call; a first row with point -1 sends none, since birthPoint starts at -1.
            if (index != birthPoint)
            {
                birthPoint = index;
                Messenger.Broadcast<int>("MSG_ENDLESS_ENEMY_BIRTH", index);
            }
            if (endlessConfig.spawnDelay <= 0)
            {
                CreateEnemy(enemys[enemyIdx], index);
            }
            else
            {
                // Delayed spawns are kept so that Uninitialize can stop them.
                routines.Add(Client.StartMonoCoroutine(GenerateOneEnemy(enemys[enemyIdx], index, endlessConfig.spawnDelay)));
            }           
        }
        // At or past the final wave the rows stay and the read position is kept. Once every row is
        // used, the position wraps to 0 and bNextWave holds spawning until the wave ends, so these
        // rows replay each later wave.
        if (curWave >= maxWave)
        {          
            curWaveIndex = i;
            if (i == waveLessConfigs.Count)
            {
                curWaveIndex = 0;
                bNextWave = true;
            }
        }
        else
        {
            // Below the final wave the used rows are dropped, so index 0 is the next unspawned
            // row.
            waveLessConfigs.RemoveRange(0, i);
        }

    }

    private int GetRoundCount(int round)
    {
        int count;
        return roundCount.TryGetValue(round, out count) ? count : 0;
    }

    private IEnumerator GenerateOneEnemy(int enemyId, int pointIdx, float time)
    {
        yield return new WaitForSeconds(time);
        CreateEnemy(enemyId, pointIdx);
    }

    private void CreateEnemy(int enemyId, int pointIdx)
    {
        // -1 asks for a random point. Up to one try per point is made to find one at least MinDist
        // from the hero, and the last try is kept if none qualifies.
        if (pointIdx == -1)
        {
            for (int i = 0; i < birthPoints.Count; ++i)
            {
                pointIdx = UnityEngine.Random.Range(0, birthPoints.Count);
                Vector3 heroPos = levelSys.GetHero().Transform.localPosition;
                if (Vector3.Distance(heroPos, birthPoints[pointIdx].Position) >= MinDist)
                {
                    break;
                }
            }     
        }
        // An out-of-range index creates no enemy, yet enemyCount still drops below, since it
        // counts used rows.
        if (pointIdx < birthPoints.Count)
        {
            Agent enemy = levelSys.CreateEnemy(enemyId, birthPoints[pointIdx].Position);
            if(!roundCount.ContainsKey(curRound))
            {
                roundCount[curRound] = 0;
            }
            roundCount[curRound] += 1;
            roundEnemys[enemy] = curRound;
        }
        --enemyCount;
    }
}
