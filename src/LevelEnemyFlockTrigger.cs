/*
 * Level trigger volume for one enemy flock. On Start it announces MSG_LEVEL_TRIGGER_READY, and on
 * the first hero contact it hides itself and broadcasts MSG_LEVEL_TRIGGER_DONE, or
 * MSG_LEVEL_TRIGGER_DONE_SCRIPT when controledByScript is set.
 */
using UnityEngine;

public class LevelEnemyFlockTrigger : TriggerBehaviour
{
    // groupid，dataEdit中的含义
    public int nFlockID;
    // batchid，代表了一波怪物
    public int nGroupID;
    // 出发次数
    public int nTriggerCount;
    // 由脚本控制，由脚本发送notify调用出怪物
    public bool controledByScript;

    public bool bInter;

    void Start()
    {
        Messenger.Broadcast<int, int>("MSG_LEVEL_TRIGGER_READY", nGroupID, nFlockID);        
    }
    void OnTriggerEnter(Collider other)
    {
        if (bInter)
            return;

        if (IsHeroCollider(other))
        {
            gameObject.SetActive(false);
            if (!controledByScript)
            {
                Messenger.Broadcast<int, int, int>("MSG_LEVEL_TRIGGER_DONE", nGroupID, nFlockID, nTriggerCount);
                
            }
            else
            {
                Messenger.Broadcast<int, int, int>("MSG_LEVEL_TRIGGER_DONE_SCRIPT", nGroupID, nFlockID, nTriggerCount);
                
            }

            // Set after broadcasting, so later hero contacts, including those routed through
            // OnControllerColliderHitPost, are ignored.
            bInter = true;
        }
    }

    void OnControllerColliderHitPost(Collider other)
    {
        OnTriggerEnter(other);
    }
}
