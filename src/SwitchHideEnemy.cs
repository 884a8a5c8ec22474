/*
 * When notified, hides the first live enemy whose configured id equals param1, then notifies the
 * next switch, marks itself finished and deactivates.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// 隐藏敌人开关
/// </summary>
public class SwitchHideEnemy : BaseSwitch
{
    int enemyID;
    Agent enemyAgent;

    public override void Initilize()
    {
        base.Initilize();

        try
        {
            int.TryParse(Attr.param1, out this.enemyID); 
        }
        catch
        {
            Debugger.Log("SwitchPlayEffect---参数没有配置:" + Attr.param1 + "_" + Attr.param2);
        }    
        SetFinish(false);
    }

    public override void BeNotify()
    {
        // BeginToNotify fires before the search, so a begin-linked target is activated even when
        // no enemy matches.
        BeginToNotify();

        List<Agent> agents = LevelSys.Instance.GetAllAliveEnemy();
        for (int i = 0; i < agents.Count; i++)
        {
            if (agents[i].BlackBoard.ModelData.EAttr != null && agents[i].BlackBoard.ModelData.EAttr.id == enemyID)
            {
                enemyAgent = agents[i];
                break;
            }
        }
        // With no match, the switch stays active and unfinished, and a later notification searches
        // again.
        if(enemyAgent != null)
        {
            enemyAgent.GameObject.SetActive(false);
            EndToNotify();
            SetFinish(true);

            gameObject.SetActive(false);
        }
        
    }
}
