/*
 * Maps a PvpEnemyAi table row keyed by id; attackRange, reload and RobotCDTime are floats,
 * attackInterval and attackTime are strings, and the rest are ints.
 */
using System;

public class PvpEnemyAi : ICloneable
{

    public static string tableName = "PvpEnemyAi";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int aiPath { set; get; }
    public float attackRange { set; get; }
    /// <summary>
    /// attackInterval and attackTime are strings, so any numbers they hold stay as text until the
    /// reading code parses them.
    /// </summary>
    public string attackInterval { set; get; }
    public string attackTime { set; get; }
    public float reload { set; get; }
    public int rotateShootRate { set; get; }
    public int rotateRadius { set; get; }
    public int rotateShootTime { set; get; }
    public int hitRate { set; get; }
    public int maxDevAngle { set; get; }
    /// <summary>
    /// MoveHitRate and MoveMaxDevAngle begin with a capital letter, unlike their neighbours, and
    /// must be referenced that way.
    /// </summary>
    public int MoveHitRate { set; get; }
    public int MoveMaxDevAngle { set; get; }
    public int fightBackRate { set; get; }
    public int fightBackMaxangle { set; get; }
    public int fightBackDis { set; get; }
    public int fightBackCD { set; get; }
    public int pvpSightFov { set; get; }
    public int pvpSightDis { set; get; }
    public int findVisibleEnemy { set; get; }
    public float RobotCDTime { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
