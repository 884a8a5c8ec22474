/*
 * Starts or stops the AI of every active enemy that LevelSys reports as alive. The constructor
 * publishes the object as the static Instance that callers use. StartAllAI sends each enemy's
 * GameObject an "Activate" message, and StopAllAI calls Reset on each enemy instead. Dispose
 * clears Instance once.
 */
using UnityEngine;
using System.Collections.Generic; 
public class AISystem : IInitializeable {
    public static AISystem Instance;

    public AISystem()
    {
        Instance = this;
        Initialize();
    }
	public void Initialize ()
    {

	}
	public void UnInitialize ()
    {
	}
  
    /********************************************************
     * 函数:StartAllAI(下面两个函数是对应）
     * 描述:开启/关闭所有AI，管理场景中所有活着的敌人，
     *      1在关卡系统初始化时，用于开启所有关卡敌人的AI
     *      2在角色成功攻击时，用于关闭所有敌人的AI，
     *      当敌人进行攻击时，用于开启所有关卡敌人的AI
     * ******************************************************/
    public void StartAllAI()
    {
        List<Agent> enemyList = LevelSys.Instance.GetAllAliveEnemy();
        for (int i = 0; i < enemyList.Count; i++)
        {
            // activeSelf reads only the object's own flag, so an enemy under an inactive parent
            // still passes this check.
            if (enemyList[i].gameObject.activeSelf == true)
            {
                // SendMessage calls an Activate method on every component of the enemy's
                // GameObject that defines one.
                enemyList[i].gameObject.SendMessage("Activate");
            }
        }
    }

    public void StopAllAI()
    {
        List<Agent> enemyList = LevelSys.Instance.GetAllAliveEnemy();
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].gameObject.activeSelf == true)
            {
                enemyList[i].Reset();
            }
        }
    }

    public void Dispose()
    {
        // Once Instance is null, later Dispose calls do nothing, so UnInitialize runs at most once
        // until a new AISystem is built.
        if (Instance != null)
        {
            UnInitialize();
            Instance = null;
        }
    }
}
