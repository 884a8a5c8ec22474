/*
 * Holds one match participant's data, filled from robot config or server data; IsOwner marks the
 * local player and TeamType picks the side.
 */
using UnityEngine;

public class PVPMatchData
{
    public string NickName;
    public int Level;
    public int Score;
    public int HP;
    public int Damage;
    public int AI;
    public int WeaponID;
    public int RoleID;
    public bool IsOwner;
    public PVPBattleData.TeamType TeamType;

    public PVPMatchData()
    {

    }

    public PVPMatchData(string nickName, int level)
    {
        NickName = nickName;
        Level = level;
        IsOwner = false;
    }
}
