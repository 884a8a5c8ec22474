/*
 * A mode component that subscribes to the enemy-death message on Initialize, unsubscribes on
 * Uninitialize, and hands out its drop-item dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropItemComp : ModeCompBase
{
	//key -DropItemData, value - resource num
	Dictionary<DropItemData, int> dropItemList = new Dictionary<DropItemData, int>();

	public DropItemComp ()
	{
	}

    /// <summary>
    /// No Equals or GetHashCode override, so as a dictionary key each instance is distinct even
    /// with equal fields.
    /// </summary>
    public class DropItemData
    {
        public int goodID;	//good value id
        public int type;	//good data type
        public int num;

    }

	public override void Initialize()
	{
		m_type = ModeComponentType.COMP_DROPITEM;

		Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
	}

	public override void Uninitialize()
	{
		Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
	}

	public void onMSG_ENEMY_DEATH(Agent enemy, AgentActionDeath damage)
	{
	}

	public Dictionary<DropItemData, int> GetDropItemList()
	{
		// Returns the live dictionary itself, so callers' changes show here.
		return dropItemList;
	}

    public void FlushDropData()
    {
    }
}
