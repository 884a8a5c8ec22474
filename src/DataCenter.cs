/*
 * Holds shared game state. The constructor sets Instance and creates the ConfigDataHelper, whose
 * own constructor sets ConfigDataHelper.Instance; Dispose clears playerData and Instance but
 * leaves configDataHelper set.
 */
using UnityEngine;


public class DataCenter
{
    public static ConfigDataHelper configDataHelper;
    public static int battleFrame = 60;
    public static int uiFrame = 30;

    public static DataCenter Instance { get; private set; } = null;

    private AgentBlackBoard playerData = null;

    public DataCenter()
    {
        Instance = this;
        configDataHelper = new ConfigDataHelper();
    }

    public PlayerDataComp GetPlayerDataComp()
    {
        // Reads the equipped role from RoleMgr on each call rather than storing it here.
        return RoleMgr.Instance.EquipRole;
    }

    public AgentBlackBoard GetPlayerData()
    {
        return playerData;
    }

    public void Dispose()
    {
        playerData = null;
        Instance = null;
    }

}
