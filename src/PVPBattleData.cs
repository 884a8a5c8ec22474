/*
 * Per-player PVP record with no behaviour of its own: team, match data, two lists of KillInfo
 * entries, spawn point, arrow object, and combo and MVP state, all filled and read by callers.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVPBattleData
{
    public enum TeamType
    {
        Police,
        Bandit,
    }

    public class KillInfo
    {
        public Agent attack;
        public Agent dead;
        public int curWeaponID;
        public float time;
        public BodyPart killPart;
    }

    public TeamType teamType;
    public PVPMatchData matchData;
    public List<KillInfo> attackEntry = new List<KillInfo>();
    public List<KillInfo> deadEntry = new List<KillInfo>();
    public Agent agent;
    public NormalAttr birthPoint;
    public GameObject arrow;
    public bool haveKill = false;
    public int comboNumber = 0;
    public float comboTime = 0;
    public bool isMVP = false;
}
