/*
 * Creates and holds the player's Agent for a level through the batch data center, then places it
 * at a spawn point. The spawn point is set from outside or taken from a scene object named
 * "Player". A position or rotation equal to Vector3.zero is treated as unset throughout.
 */
using UnityEngine;

/// <summary>
/// 英雄
/// </summary>
public class LevelHero
{
    public LevelHero()
    {
    }

    public void Initialize(LevelBatchDataCenter batchDataCenter, int roleId = (int)TableDefine.ROLE_ID_ENUM.DEFAULT_ROLE_ID, bool isHero = true)
    {
        PlayerDataComp playerData = null;
        if (isHero)
        {
            playerData = DataCenter.Instance.GetPlayerDataComp();
            // Only the default role id is swapped for the id saved in player data. The id chosen
            // is then written back to player data, so the next default call picks the same role.
            if (roleId == (int)TableDefine.ROLE_ID_ENUM.DEFAULT_ROLE_ID && playerData != null)
            {
                roleId = playerData.GetIntValue((int)PlayerDataType.ROLE_CONFIG_ID);
            }
            playerData.SetIntValue((int)PlayerDataType.ROLE_CONFIG_ID, roleId);
        }
        m_hero = batchDataCenter.CreatePlayer(roleId, playerData, isHero);

        // The scene lookup runs only while no position has been set, and a found "Player" position
        // is kept for later Initialize calls.
        if (m_heroBornPosition == Vector3.zero)
        {
            GameObject objPlayer = GameObject.Find("Player");
            if (objPlayer != null)
            {
                m_heroBornPosition = objPlayer.transform.position;
            }
        }

        if (m_heroBornPosition != Vector3.zero)
        {
            m_hero.Transform.position = m_heroBornPosition;
        }

        // The rotation is used once and then reset to zero, while the position persists. A later
        // Initialize without SetPlayerBornPos keeps the old rotation of the new agent but reuses
        // the old position.
        if (m_heroBornRotation != Vector3.zero)
        {
            m_hero.Transform.eulerAngles = m_heroBornRotation;
            m_heroBornRotation = Vector3.zero;
        }
        // Snapping to the ground runs after position and rotation, so the final height comes from
        // the terrain under the spawn point.
        Utility_GameObject.AdjustCharacterToLand(m_hero.GameObject);
    }

    public void Uninitialize()
    {
        if (m_hero != null)
        {            
            m_hero.UnInitialize();
            m_hero = null;
        }
    }

    // 外部设置玩家出生点
    public void SetPlayerBornPos(Vector3 p, Vector3 r)
    {
        m_heroBornPosition = p;
        m_heroBornRotation = r;
    }
    // 一般情况下不要调用，这是不合理的代码执行方式
    public Agent GetHero()
    {
        return m_hero;
    }

    public void Realive()
    {
        m_hero.Realive();
    }

    private Agent m_hero = null;
    private Vector3 m_heroBornPosition = Vector3.zero;
    private Vector3 m_heroBornRotation = Vector3.zero;
}
