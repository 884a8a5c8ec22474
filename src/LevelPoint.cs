/*
 * Serializable level data: how an enemy is born, a shared transform struct, and the definitions
 * for an enemy and for a drop or box point. LevelEnemy and LevelCommPoint provide Clone for
 * copying. LevelEnemy keeps its patrol array and count in step, like LevelNpc.
 */
using System.Xml.Serialization;
using UnityEngine;

public enum EnemyBirthType
{
    /// <summary>
    /// 开始就存在场景里
    /// </summary>
    Type_BornBeforeEvent, 
    /// <summary>
    /// 运行时触发了事件才生成出来
    /// </summary>
    Type_BornRuntimeByEvent,
}

/// <summary>
/// 敌人类数据 (第一版的出生点概念改版为敌人类，更直观清晰)
/// </summary>
/// 
[System.Serializable]
public struct NormalAttr
{
    [StaticCaption("位置")]
    public Vector3 Position;
    [StaticCaption("朝向")]
    public Vector3 Rotate;
    [StaticCaption("缩放")]
    public Vector3 Scale;

    public void Set(Vector3 p, Vector3 r, Vector3 s)
    {
        Position = p;
        Rotate = r;
        Scale = s;
    }

    /// <summary>
    /// Raises each scale component below 1.0 to 1.0 and leaves larger values alone. For example,
    /// (0.5, 2, 0) becomes (1, 2, 1).
    /// </summary>
    private void AdjustScale()
    {
        if (Scale.x < 1.0f)
        {
            Scale.x = 1.0f;
        }
        if (Scale.y < 1.0f)
        {
            Scale.y = 1.0f;
        }
        if (Scale.z < 1.0f)
        {
            Scale.z = 1.0f;
        }
    }
};

/// <summary>
/// 一般怪物敌人数据 (支招第二版，含有巡逻点和巡逻半径)
/// </summary>
[System.Serializable] 
public class LevelEnemy
{   
    [StaticCaption("角色ID")]
    public int RoleID;

    [StaticCaption("变换属性")]
    public NormalAttr normalAttr;

    [StaticCaption("出生方式")]
    public EnemyBirthType BirthType;

    [Omit]
    public int patrolPointCount;
    [XmlElement]
    [StaticCaption("巡逻点")]
    [FixedArray]
    public Vector3[] patrolPoints;

    /// <summary>
    /// Defaults to 1.0 when no radius is given.
    /// </summary>
    [StaticCaption("巡逻半径")]
    public float patrolRadius = 1.0f;


    public LevelEnemy Clone()
    {
        LevelEnemy cloneEnemy = new LevelEnemy();
        cloneEnemy.RoleID = this.RoleID;
        cloneEnemy.BirthType = this.BirthType;

        // NormalAttr is a struct, so this assignment copies the transform values, and the clone's
        // transform can change independently.
        cloneEnemy.normalAttr = this.normalAttr;

        cloneEnemy.patrolPointCount = patrolPointCount;
        // Cloning the array of value-type Vector3 gives the copy its own patrol points, so editing
        // one enemy's points leaves the other's unchanged.
        cloneEnemy.patrolPoints = patrolPoints != null ? (Vector3[])patrolPoints.Clone() : null;

        cloneEnemy.patrolRadius = this.patrolRadius;

        return cloneEnemy;
    }
   
    public void SetPatrolPoint(Vector3[] enemyIn)
    {
        patrolPoints = enemyIn;

        // A null or empty array becomes null with a count of 0, matching LevelNpc.SetPatrolPoint.
        if (enemyIn != null && enemyIn.Length > 0)
        {
            patrolPointCount = enemyIn.Length;
        }
        else
        {
            patrolPointCount = 0;
            patrolPoints = null;
        }
    }

    public Vector3 AddPatrolPoint()
    {
        Vector3 vec = new Vector3();
        // The array and the count are passed by ref so that LevelDataCommFunc can grow the array
        // and update the count in one call.
        LevelDataCommFunc.Add<Vector3>(ref vec, ref patrolPoints, ref patrolPointCount);
        return vec;
    }

    public void DeletePatrolPoint(int index)
    {
        LevelDataCommFunc.Remove<Vector3>(index, ref patrolPoints, ref patrolPointCount);
        return;
    }
};

[System.Serializable]
/// <summary>
/// 关卡过程可能生成掉落的物体数据
/// </summary>
public class LevelCommPoint
{
    [StaticCaption("物体ID")]
    public int RoleID;
    [StaticCaption("变换属性")]
    public NormalAttr normalAttr;
    [StaticCaption("作用类型")]
    public CommPointType commPointType = CommPointType.Type_RandomBox;

    public LevelCommPoint Clone()
    {
        LevelCommPoint cloneCommPoint = new LevelCommPoint();

        cloneCommPoint.RoleID = this.RoleID;
        cloneCommPoint.commPointType = this.commPointType;
        // Copies all three fields; normalAttr is copied by value because NormalAttr is a struct.
        cloneCommPoint.normalAttr = this.normalAttr;

        return cloneCommPoint;
    }
}
