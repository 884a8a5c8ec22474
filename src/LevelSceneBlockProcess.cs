/*
 * Door or wall object that shows or hides itself in response to flock trigger messages. Each side,
 * open and close, is configured in m_blockAttr to fire either on READY (Enabled) or on DONE
 * (Triggered) for one flock index built by CalcToIndex. Opening deactivates the object and closing
 * reactivates it. When both sides watch the same message and the open index matches, close is not
 * checked.
 */
using UnityEngine;
 
/// <summary>
/// 开门/封门触发器行为触发处理
/// </summary>
public class LevelSceneBlockProcess : MonoBehaviour
{
    public LevelSceneBlockAttr m_blockAttr;

    /// <summary>
    /// Listeners live from Awake to OnDestroy. Deactivation by OpenDoor doesn't call OnDestroy, so
    /// a later close message can still reactivate the object.
    /// </summary>
    void Awake()
    {
         // 破墙了
         Messenger.AddListener<int,int>("MSG_LEVEL_TRIGGER_READY", On_MSG_LEVEL_TRIGGER_READY);
         Messenger.AddListener<int, int, int>("MSG_LEVEL_TRIGGER_DONE", On_MSG_LEVEL_TRIGGER_DONE);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<int, int>("MSG_LEVEL_TRIGGER_READY", On_MSG_LEVEL_TRIGGER_READY);
        Messenger.RemoveListener<int, int, int>("MSG_LEVEL_TRIGGER_DONE", On_MSG_LEVEL_TRIGGER_DONE);
    }

    void On_MSG_LEVEL_TRIGGER_READY(int nGroupID, int nFlockID)
    { 
        // Enabled means the door reacts to READY, which each flock trigger broadcasts from its
        // Start.
        if(m_blockAttr.open == SceneBlockTrigger.Enabled)
        {
            if(m_blockAttr.openFlockIndex == CalcToIndex(nGroupID, nFlockID))
            {
                OpenDoor();
            }
            else
            {
                if(m_blockAttr.close == SceneBlockTrigger.Enabled)
                {
                    if(m_blockAttr.closeFlockIndex == CalcToIndex(nGroupID, nFlockID))
                    {
                        CloseDoor();
                    }
                }
            }
        }
        else
        {
            if(m_blockAttr.close == SceneBlockTrigger.Enabled)
            {           
                if(m_blockAttr.closeFlockIndex == CalcToIndex(nGroupID, nFlockID))
                {   
                    CloseDoor();
                }
            }
        }
    }
 
    void On_MSG_LEVEL_TRIGGER_DONE(int nGroupID, int nFlockID, int nTriggerIndex)
    { 
        if(m_blockAttr.open == SceneBlockTrigger.Triggered)
        {
            if(m_blockAttr.openFlockIndex == CalcToIndex(nGroupID, nFlockID))
            {
                OpenDoor();
            }
            else
            {
                if(m_blockAttr.close == SceneBlockTrigger.Triggered)
                {
                    if(m_blockAttr.closeFlockIndex == CalcToIndex(nGroupID, nFlockID))
                    {
                        CloseDoor();
                    }
                }
            }
        }
        else
        {
            if(m_blockAttr.close == SceneBlockTrigger.Triggered)
            {           
                if(m_blockAttr.closeFlockIndex == CalcToIndex(nGroupID, nFlockID))
                { 
                    CloseDoor();
                }
            }
        }
    }
 
    void OpenDoor()
    {
        gameObject.SetActive(false);
    }

    void CloseDoor()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Packs group and flock into one number; for example, group 3 and flock 5 give 305. The result
    /// is distinct only while nFlockID stays within 0 to 99.
    /// </summary>
    int CalcToIndex(int nGroupID, int nFlockID)
    {
        return nGroupID * 100 + nFlockID;
    }
}
