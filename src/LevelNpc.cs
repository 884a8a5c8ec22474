/*
 * Serializable level data for an NPC: its role, transform, owning wave and patrol points.
 * patrolPointCount is kept equal to the patrol array's length and is omitted from the
 * StaticCaption display.
 */
using UnityEngine;

/// <summary>
/// 关卡NPC，第二版引入的巡逻点概念
/// </summary>
[System.Serializable]
public class LevelNpc
{  
    [StaticCaption("角色ID")]
    public int RoleID;

    [StaticCaption("变换属性")]
    public NormalAttr normalAttr;

    [StaticCaption("所属波")]
    public int batchBelongIdx;


    [Omit]
    public int patrolPointCount;
    [StaticCaption("巡逻点")]
    public Vector3[] patrolPoints;

    public void SetPatrolPoint(Vector3[] pointArray)
    {
        patrolPoints = pointArray;

        // A null or empty array is stored as null with a count of 0, so empty patrol lists have a
        // single form.
        if (pointArray != null && pointArray.Length > 0)
        {
            patrolPointCount = pointArray.Length;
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
        // The array and the count are passed by ref so that LevelDataCommFunc can replace the
        // array and update the count together.
        LevelDataCommFunc.Add<Vector3>(ref vec, ref patrolPoints, ref patrolPointCount);
        return vec;
    }

    public void DeletePatrolPoint(int index)
    {
        LevelDataCommFunc.Remove<Vector3>(index, ref patrolPoints, ref patrolPointCount);
        return;
    }
}
