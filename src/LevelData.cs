/*
 * Serializable level data that the level editor builds and the game reads: one level record holds
 * arrays of spawn points, level flocks, scene monsters, blocks, switches, NPCs, field flocks,
 * random boxes, spare points and safe areas, and each array is paired with an int count. The Set
 * methods replace an array and resync its count. The Add and Delete methods go through
 * LevelDataCommFunc, which takes the owner's array and count by ref, so both fields change
 * together. FlockIndex addresses one monster inside a flock, and LevelEditDataAttr tags editor
 * scene objects with a kind and such an index. LevelMissionCondition tracks one mission goal
 * through Messenger events subscribed in Init and removed in UnInit.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using LuaInterface;

using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Trigger settings of a level flock: the birth mode with its float parameter, the group and wave
/// indexes it starts with, and the trigger type, all as plain public fields with no logic of their
/// own.
/// </summary>
[Serializable]
public class LevelTrigger
{
    [StaticCaption("怪群分组ID")]public int groupNo;
    [StaticCaption("变换属性")]public NormalAttr normalAttr; 
    //怪物出生方式
    [StaticCaption("出生方式")]public TriggerBirth Birth;//出生方式
    [StaticCaption("出生参数")]public float birthParam; //定时c 
    [StaticCaption("激活组波")]public int enemyIndex;//默认打开第几波的怪
    [StaticCaption("激活Boss波")]public int bossIndex;//默认打开第几波的怪
    [StaticCaption("触发类型")]public TriggerType Trig;
}

[Serializable]
public class LevelFlock
{
    /// <summary>
    /// Starts as a one-slot array, and the constructor fills that slot while EnemyCount stays 0, so
    /// Enemy is never null after construction. The first AddEnemy writes into that slot instead of
    /// growing the array.
    /// </summary>
    [StaticCaption("怪物")]
    [XmlElement] [FixedArray] [CacheArray(1)]
    public LevelEnemy[] Enemy = new LevelEnemy[1];

    //for editor
    [Omit] [CacheSize(1)]
    public int EnemyCount;

    [StaticCaption("触发器")] public LevelTrigger Trigger = new LevelTrigger();

    [XmlElement][StaticCaption("是否警戒共享AI")]
    public bool isShareWarn;

    public LevelFlock()
    {
        Enemy[0] = new LevelEnemy();
    }

    /// <summary>
    /// Keeps the caller's array itself, not a copy. A null or empty input is replaced by the same
    /// one-slot placeholder the constructor builds, with EnemyCount 0, so later AddEnemy calls
    /// still have a slot to fill.
    /// </summary>
    public void SetEnemy(LevelEnemy[] enemyIn)
    {
        Enemy = enemyIn;
        if (enemyIn != null && enemyIn.Length > 0)
        {
            EnemyCount = enemyIn.Length;
        }
        else
        {
            EnemyCount = 0;
            Enemy = new LevelEnemy[1];
            Enemy[0] = new LevelEnemy();
        }
    }

    /// <summary>
    /// Returns the reference that was passed in. The helper may swap Enemy for a larger array, so
    /// other code holding the old array no longer sees new entries. Example: on a fresh flock
    /// (length 1, count 0) the enemy lands in slot 0 and EnemyCount becomes 1; a second call
    /// allocates a length-2 array.
    /// </summary>
    public LevelEnemy AddEnemy(LevelEnemy enemy)
    {
        LevelDataCommFunc.Add(ref enemy, ref Enemy, ref EnemyCount);
        return enemy;
    }

    /// <summary>
    /// Afterwards the array is exactly EnemyCount long. An index at or past EnemyCount only logs an
    /// error and changes nothing.
    /// </summary>
    public void DeleteEnemy(int index)
    {
        LevelDataCommFunc.Remove(index, ref Enemy, ref EnemyCount);
    }
}

/////////野外怪群/////////////
[Serializable]
public class FeildTrigger
{
    [StaticCaption("变换属性")]  public NormalAttr normalAttr;
    //怪物出生方式
    [StaticCaption("出生参数")] public float birthParam; //定时c 
    [StaticCaption("激活组波")]    public int      enemyIndex;//默认打开第几波的怪
    /// <summary>
    /// Field triggers carry no group, boss index or trigger type, and their birth mode defaults to
    /// ENEMY_DIE_ALL_ELAPSE_SEC unless the loaded data sets another.
    /// </summary>
    [StaticCaption("出生方式")]    public TriggerBirth Birth = TriggerBirth.ENEMY_DIE_ALL_ELAPSE_SEC;
    //怪触发以及怪出生方式其实是一样的

}

/// <summary>
/// Same storage rules as LevelFlock (placeholder slot, count kept by the helpers), but paired with
/// a FeildTrigger.
/// </summary>
[Serializable]
public class FeildFlock
{
    [StaticCaption("怪物")]  [XmlElement][FixedArray] [CacheArray(1)]
    public LevelEnemy[] Enemy = new LevelEnemy[1];

    //for editor
    [Omit] [CacheSize(1)]
    public int EnemyCount;

    [StaticCaption("触发器")]                       public FeildTrigger Trigger = new FeildTrigger();

    [XmlElement][StaticCaption("是否警戒共享AI")]
    public bool isShareWarn;

    public FeildFlock()
    {
        Enemy[0] = new LevelEnemy();
    }

    public void SetEnemy(LevelEnemy[] enemyIn)
    {
        Enemy = enemyIn;
        if (enemyIn != null && enemyIn.Length > 0)
        {
            EnemyCount = enemyIn.Length;
        }
        else
        {
            EnemyCount = 0;
            Enemy = new LevelEnemy[1];
            Enemy[0] = new LevelEnemy();
        }
    }

    public LevelEnemy AddEnemy(LevelEnemy enemy)
    {
        LevelDataCommFunc.Add(ref enemy, ref Enemy, ref EnemyCount);
        return enemy;
    }

    public void DeleteEnemy(int index)
    {
        LevelDataCommFunc.Remove(index, ref Enemy, ref EnemyCount);
    }
}
//////////野外怪群end/////////////
[Serializable]
public class LevelSceneBlockAttr
{
    [StaticCaption("开门参数")] public int openFlockIndex;
    [StaticCaption("关门参数")] public int closeFlockIndex;
    /// <summary>
    /// Defaults apply whenever the data leaves these unset: the open event is Enabled and the close
    /// event is Triggered.
    /// </summary>
    [StaticCaption("开门事件")] public SceneBlockTrigger open = SceneBlockTrigger.Enabled;
    [StaticCaption("关门事件")] public SceneBlockTrigger close = SceneBlockTrigger.Triggered;
}

//场景阻挡
[Serializable]
public class LevelSceneBlock //阻挡点(可能拉绳子)
{
    [StaticCaption("角色ID")]                       public int RoleID;
    [StaticCaption("变换属性")]                     public NormalAttr normalAttr;
    [StaticCaption("出生方式")]                     public EnemyBirthType BirthType;
    [StaticCaption("自有属性")] public LevelSceneBlockAttr Attr;
}

//跳转刷怪点
[Serializable]
public class LevelSceneSwitch
{
    [StaticCaption("角色ID")]                       public int      RoleID;
    [StaticCaption("变换属性")]                     public NormalAttr normalAttr;
    //跳转到目标场景ID, 客户端不读且需要与服务器一致
    [StaticCaption("目标点关卡ID")]                 public int      switchEndID; //目标场景ID
    [StaticCaption("角色变换属性")]                 public NormalAttr playerNormalAttr;
    [StaticCaption("世界地图点")]                   public int worldMapPoint;
    //示意
    [StaticCaption("跳转ID")]                       public int switchID; //跳转ID
}
//end 跳转刷怪点
//安全区
[Serializable]
public class LevelSafeArea
{
    [StaticCaption("资源ID")] public int RoleID;
    [StaticCaption("位置")] public Vector3 pos;
    [StaticCaption("半径")] public float radius;

}
//end安全区

[Serializable]
public class LevelDataInfo
{
    /// <summary>
    /// Each array below has a count field that the matching Set or Add method keeps equal to the
    /// number of used slots. Code that assigns an array field directly must also set its count,
    /// because Add writes at position count and trusts it.
    /// </summary>
    [StaticCaption("关卡ID")] public int LevelID;
    [StaticCaption("场景名")] public string SceneName;
    [StaticCaption("场景路径")]public string ScenePath;
    [StaticCaption("出生点")]
    [XmlElement] [FixedArray]
    public NormalAttr[] birth;
    [Omit]public int birthCount;
    //关卡怪群数组顺序就是怪群的顺序
    [Omit]
    public int LevelFlockCount;
    [StaticCaption("关卡怪群")] [XmlElement] [FixedArray]
    public LevelFlock[] Flock;

    //怪物怪群end
    //场景怪
    [Omit]
    public int SceneEnemyCount;
    [StaticCaption("场景怪")] [XmlElement] [FixedArray]
    public LevelEnemy[] SceneEnemys;
    //场景阻挡
    [Omit]
    public int SceneBlocksCount;
    [StaticCaption("阻挡点")] [XmlElement] [FixedArray]
    public LevelSceneBlock[] SceneBlocks;
    //skip point
    [Omit]
    public int SceneSwitchsCount;
    [StaticCaption("跳转点")] [XmlElement] [FixedArray]
    public LevelSceneSwitch[] SceneSwitchs;

    [StaticCaption("Npc")] [XmlElement] [FixedArray]
    public LevelNpc[] LevelNpcs;

    [Omit]
    public int NpcCount;

    ////////野外怪群
    [Omit]
    public int                   FeildFlockCount;
    [StaticCaption("野外怪群")] [XmlElement] [FixedArray]
    public FeildFlock[] feildFlock;
    ////////野外怪群end//
    ////////野外宝箱/////
    [Omit]
    public int RandomBoxCount;
    [StaticCaption("随机宝箱")]
    [XmlElement] [FixedArray]
    public LevelCommPoint[] randomBoxs;
    //////////end///////////

    [StaticCaption("备用点")] [XmlElement] [FixedArray]
    public NormalAttr[] sparePoints;
    [Omit]public int sparePointCount;

    [StaticCaption("安全区")] [XmlElement] [FixedArray]
    public LevelSafeArea[] safeAreas;
    [Omit]public int safeAreasCount;

    /// <summary>
    /// Stores the array by reference and sets the count to its full length, or 0 for null. Unlike
    /// the flock SetEnemy, no placeholder is created, so the array may stay null until the first
    /// Add.
    /// </summary>
    public void SetBirth(NormalAttr[] newList)
    {
        birth = newList;
        if (birth != null)
            birthCount = birth.GetLength(0);
        else
            birthCount = 0;
    }

    /// <summary>
    /// Appends a new default NormalAttr through the shared helper and returns it. A null birth
    /// array becomes a one-element array here.
    /// </summary>
    public NormalAttr AddBirth()
    {
        NormalAttr res = new NormalAttr();
        LevelDataCommFunc.Add(ref res, ref birth, ref birthCount);
        return res;
    }


    public void SetSceneEnemy(LevelEnemy[] newList)
    {
        SceneEnemys = newList;
        if (SceneEnemys != null)
            SceneEnemyCount = SceneEnemys.GetLength(0);
        else
            SceneEnemyCount = 0;
    }

    /// <summary>
    /// When SceneEnemys is null it becomes a one-element array. When it is full it grows by exactly
    /// one element per call, so adding n entries one at a time copies about n²/2 elements in total.
    /// </summary>
    public LevelEnemy AddSceneEnemy()
    {
        var ret = new LevelEnemy();
        LevelDataCommFunc.Add(ref ret, ref SceneEnemys, ref SceneEnemyCount);
        return ret;
    }

    public void SetRandomBox(LevelCommPoint[] newList)
    {
        randomBoxs = newList;
        if (randomBoxs != null)
            RandomBoxCount = randomBoxs.GetLength(0);
        else
            RandomBoxCount = 0;
    }

    public LevelCommPoint AddCommPoint()
    {
        var ret = new LevelCommPoint();
        LevelDataCommFunc.Add(ref ret, ref randomBoxs, ref RandomBoxCount);
        return ret;
    }

    public void SetSceneBlocks(LevelSceneBlock[] newList)
    {
        SceneBlocks = newList;
        if (SceneBlocks != null)
            SceneBlocksCount = SceneBlocks.GetLength(0);
        else
            SceneBlocksCount = 0;
    }

    public LevelSceneBlock AddSceneBlock()
    {
        var ret = new LevelSceneBlock();
        LevelDataCommFunc.Add(ref ret, ref SceneBlocks, ref SceneBlocksCount);
        return ret;
    }

    public void SetSceneSwitchs(LevelSceneSwitch[] newList)
    {
        SceneSwitchs = newList;
        if (SceneSwitchs != null)
            SceneSwitchsCount = SceneSwitchs.GetLength(0);
        else
            SceneSwitchsCount = 0;
    }

     public LevelSceneSwitch AddSceneSwitch()
     {
         var ret = new LevelSceneSwitch();
         LevelDataCommFunc.Add(ref ret, ref SceneSwitchs, ref SceneSwitchsCount);
         return ret;
     }

    public void SetSafeAreas(LevelSafeArea[] newList)
    {
        safeAreas = newList;
        if (safeAreas != null) safeAreasCount = safeAreas.GetLength(0);
        else safeAreasCount = 0;
    }
    /// <summary>
    /// LevelSafeArea is a class, so the returned object is the element now stored in safeAreas, and
    /// setting its pos and radius edits the level data directly.
    /// </summary>
    public LevelSafeArea AddSafeArea()
    {
        LevelSafeArea ret = new LevelSafeArea();
        LevelDataCommFunc.Add(ref ret, ref safeAreas, ref safeAreasCount);
        return ret;
    }

    public void SetSparePoints(NormalAttr[] newList)
    {
        sparePoints = newList;
        if (sparePoints != null)
            sparePointCount = sparePoints.GetLength(0);
        else
            sparePointCount = 0;
    }

    public NormalAttr AddSparePoint()
    {
        NormalAttr res = new NormalAttr();
        LevelDataCommFunc.Add(ref res, ref sparePoints, ref sparePointCount);
        return res;
    }
    /////////关卡怪群/////
    public void SetFlock(LevelFlock[] newList)
    {
        Flock = newList;
        if (Flock != null)
            LevelFlockCount = Flock.GetLength(0);
        else
            LevelFlockCount = 0;
    }

    /// <summary>
    /// Appends the caller's own flock rather than a new one and returns it. After the call its
    /// position in Flock is LevelFlockCount - 1, the _flockId a FlockIndex uses to reach it.
    /// </summary>
    public LevelFlock AddFlock(LevelFlock flock)
    {
        LevelDataCommFunc.Add(ref flock, ref Flock, ref LevelFlockCount);
        return flock;
    }

    /// <summary>
    /// Bounds-checks against LevelFlockCount, not the array length, so slots past the count also
    /// return null. Example: Flock length 3 and count 2 make GetFlock(2) null.
    /// </summary>
    public LevelFlock GetFlock(int Index)
    {
        if (Index < LevelFlockCount && Index >= 0)
        {
            return Flock[Index];
        }
        return null;
    }


    /// <summary>
    /// Indexes Flock and then that flock's Enemy array with _flockId and _index; _patrolId is not
    /// used. Callers must pass indexes in range: out-of-range values, including the -1 default of
    /// LevelEditDataAttr.IndexID, throw IndexOutOfRangeException.
    /// </summary>
    public LevelEnemy GetMosnter(FlockIndex index)
    {
        return Flock[index._flockId].Enemy[index._index];
    }

    //通过engine查找编辑数据
    public LevelSceneSwitch GetSceneSwitch(int id)
    {
        // Linear scan that returns the first switch whose switchID matches, so duplicate ids
        // resolve to the earlier entry. It returns null when none match, and SceneSwitchs must be
        // non-null for the foreach to run.
        foreach (var item in SceneSwitchs)
        {
            if(item.switchID == id)
                return item;
        }
        return null;
    }
    

    /////////////关卡怪群end//////////
    ////////野外怪群///////////
    public void SetFeildFlock(FeildFlock[] newList)
    {
        feildFlock = newList;
        if (feildFlock != null) FeildFlockCount = feildFlock.GetLength(0);
        else FeildFlockCount = 0;
    }


    /// <summary>
    /// Same pattern as AddFlock; the flock's slot index is FeildFlockCount - 1 afterwards.
    /// </summary>
    public FeildFlock AddFeildFlock(FeildFlock flock)
    {
        LevelDataCommFunc.Add(ref flock, ref feildFlock, ref FeildFlockCount);
        return flock;
    }


    public FeildFlock GetFeildFlock(int Index)
    {
        if (Index < FeildFlockCount && Index >= 0)
        {
            return feildFlock[Index];
        }
        return null;
    }

    /// <summary>
    /// Field-flock counterpart of GetMosnter, with the same in-range precondition on both indexes.
    /// </summary>
    public LevelEnemy GetFeildMosnter(FlockIndex index)
    {
        return feildFlock[index._flockId].Enemy[index._index];
    }
    //////////野外怪群 end/////////////
    public void SetNpc(LevelNpc[] newList)
    {
        LevelNpcs = newList;
        if (LevelNpcs != null)
            NpcCount = LevelNpcs.GetLength(0);
        else
            NpcCount = 0;
    }

    public LevelNpc AddNpc()
    {
        var ret = new LevelNpc();
        LevelDataCommFunc.Add(ref ret, ref LevelNpcs, ref NpcCount);
        return ret;
    }
}

/// <summary>
/// Array helpers that treat an array plus a separate count as a growable list. The count may be
/// smaller than the array length, as with the flock placeholder slot.
/// </summary>
public class LevelDataCommFunc
{
    /// <summary>
    /// Writes value into the slot at the new count - 1 and returns that index. A null array becomes
    /// one slot with count 1, a full array grows by one, and spare capacity is used in place.
    /// </summary>
    public static int Add<T>(ref T value, ref T[] content, ref int count)
    {
        if (content == null)
        {
            content = new T[1];
            count = 1;
        }
        else if (content.GetLength(0) <= count)
        {
            // Full array: allocate exactly count + 1 slots and copy the old count items. Example:
            // length 3 and count 3 give a new length of 4, with items 0..2 copied and value stored
            // at index 3, returned as 3.
            var old = content;
            count++;
            content = new T[count];

            for (int i = 0; i < count - 1; i++)
            {
                content[i] = old[i];
            }
        }
        else
        {
            // Spare capacity, such as the flock placeholder: no allocation happens, and whatever
            // sat in the next slot is overwritten.
            count++;
        }
        content[count - 1] = value;
        return count - 1;
    }

    /// <summary>
    /// Builds a new array of count - 1 items, copying entries before index and shifting those after
    /// it down by one. Example: count 4 and index 1 leave old items 0, 2, 3, and count becomes 3.
    /// The result's length equals count, so any spare capacity is dropped.
    /// </summary>
    public static void Remove<T>(int index, ref T[] content, ref int count)
    {
        if (index < count)
        {
            var old = new T[count-1];
            count--;
            for (int i = 0; i < index; i++)
            {
                old[i] = content[i];
            }
            for (int i = index; i < count; i++)
            {
                old[i] = content[i + 1];
            }
            content = old;
        }
        else
        {
            // An index at or past count leaves both the array and the count untouched and only
            // logs.
            Debugger.LogError("error index");
        }
    }
}

//NPC类
[Serializable]
public class LevelNpc2
{
    [StaticCaption("角色ID")] public int RoleID;
    [StaticCaption("变换属性")] public NormalAttr normalAttr;
    [StaticCaption("所属波")] public int batchBelongIdx;
    [StaticCaption("巡逻点")]
    public Vector3[] patrolPoints;
    [Omit]
    public int patrolPointCount;
}
//怪物
[Serializable]
public class LevelEnemy2
{
    [StaticCaption("角色ID")] public int RoleID;
    [StaticCaption("变换属性")] public NormalAttr normalAttr;
    [StaticCaption("出生方式")] public EnemyBirthType BirthType;
    [XmlElement][FixedArray] [StaticCaption("巡逻点")]public Vector3[] patrolPoints;
    [Omit]
    public int patrolPointCount;
    /// <summary>
    /// Defaults to 1 for enemies whose data gives no radius.
    /// </summary>
    [StaticCaption("巡逻半径")]
    public float patrolRadius = 1;

    /// <summary>
    /// Field-by-field copy. patrolPoints is an array, so the clone shares the same Vector3 array
    /// with the source, and editing a point through one shows in the other.
    /// </summary>
    public LevelEnemy2 Clone()
    {
        var ret = new LevelEnemy2();
        ret.RoleID = RoleID;
        ret.BirthType = BirthType;
        ret.normalAttr = normalAttr;
        ret.patrolPointCount = patrolPointCount;
        ret.patrolPoints = patrolPoints;
        ret.patrolRadius = patrolRadius;
        return ret;
    }
}

/// <summary>
/// Same fields as LevelTrigger except bossIndex.
/// </summary>
[Serializable]
public class LevelTrigger2
{
    [StaticCaption("怪群分组ID")] public int groupNo;
    [StaticCaption("变换属性")] public NormalAttr normalAttr; 
    //怪物出生方式
    [StaticCaption("出生方式")] public TriggerBirth Birth;//出生方式
    [StaticCaption("出生参数")] public float birthParam; //定时c 
    [StaticCaption("激活组波")] public int enemyIndex;//默认打开第几波的怪
    [StaticCaption("触发类型")] public TriggerType Trig;
}

/// <summary>
/// Mirrors LevelFlock over LevelEnemy2 and LevelTrigger2, with the same placeholder slot, count
/// rules and shared helpers.
/// </summary>
[Serializable]
public class LevelFlock2
{
    [StaticCaption("怪物")] [CacheArray(1)] [XmlElement] [FixedArray] 
    public LevelEnemy2[] Enemy = new LevelEnemy2[1];
    

    //for editor
    [Omit] [CacheSize(1)]
    public int EnemyCount;

    [StaticCaption("触发器")] public LevelTrigger2 Trigger = new LevelTrigger2();

    [XmlElement][StaticCaption("是否警戒共享AI")]
    public bool isShareWarn;

    public LevelFlock2()
    {
        Enemy[0] = new LevelEnemy2();
    }

    public void SetEnemy(LevelEnemy2[] enemyIn)
    {
        Enemy = enemyIn;
        if (enemyIn != null && enemyIn.Length > 0)
        {
            EnemyCount = enemyIn.Length;
        }
        else
        {
            EnemyCount = 0;
            Enemy = new LevelEnemy2[1];
            Enemy[0] = new LevelEnemy2();
        }
    }

    public LevelEnemy2 AddEnemy(LevelEnemy2 enemy)
    {
        LevelDataCommFunc.Add(ref enemy, ref Enemy, ref EnemyCount);
        return enemy;
    }

    public void DeleteEnemy(int index)
    {
        LevelDataCommFunc.Remove(index, ref Enemy, ref EnemyCount);
    }
}

/// <summary>
/// Parallel of LevelDataInfo that uses LevelFlock2 for level flocks and has no ScenePath. It has no
/// Set or Add methods, so whoever fills it must keep each count equal to its array's used length.
/// </summary>
[Serializable]
public class LevelDataInfo2
{
    [StaticCaption("关卡ID")] public int LevelID;
    [StaticCaption("场景名")] public string SceneName;
    [StaticCaption("出生点")]
    public NormalAttr[] birth;
    [Omit] public int birthCount;
    //关卡怪群数组顺序就是怪群的顺序
    [Omit]
    public int LevelFlockCount;
    [StaticCaption("关卡怪群")] [XmlElement] [FixedArray]
    public LevelFlock2[] Flock;

    //怪物怪群end
    //场景怪
    [Omit]
    public int SceneEnemyCount;
    [StaticCaption("场景怪")] [XmlElement] [FixedArray]
    public LevelEnemy[] SceneEnemys;
    //场景阻挡
    [Omit]
    public int SceneBlocksCount;
    [StaticCaption("阻挡点")] [XmlElement] [FixedArray]
    public LevelSceneBlock[] SceneBlocks;
    //skip point
    [Omit]
    public int SceneSwitchsCount;
    [StaticCaption("跳转点")] [XmlElement] [FixedArray]
    public LevelSceneSwitch[] SceneSwitchs;

    [StaticCaption("Npc")] [XmlElement] [FixedArray]
    public LevelNpc[] LevelNpcs;

    [Omit]
    public int NpcCount;

    [StaticCaption("备用点")] [XmlElement] [FixedArray]
    public NormalAttr[] sparePoints;
    [Omit] public int sparePointCount;

    [StaticCaption("安全区")] [XmlElement] [FixedArray]
    public LevelSafeArea[] safeAreas;
    [Omit] public int safeAreasCount;

    ////////野外怪群
    [Omit]
    public int                   FeildFlockCount;
    [StaticCaption("野外怪群")] [XmlElement] [FixedArray]
    public FeildFlock[] feildFlock;
    ////////野外怪群end//
    ////////野外宝箱/////
    [Omit]
    public int RandomBoxCount;
    [StaticCaption("随机宝箱")]
    [XmlElement] [FixedArray]
    public LevelCommPoint[] randomBoxs;
    //////////end///////////
}

public class LevelDefine
{
    /// <summary>
    /// SUB_LEVEL_BIN_PATH is SUB_LEVEL_BIN_PATH_EX plus a trailing slash for appending file names,
    /// and SUB_LEVEL_BIN_PATH_ASSERT is the same folder written as a project path under
    /// Assets/Resources.
    /// </summary>
    public const string EDITER_FOLDER_ROOT = "LocalConfig/";
    public const string SUB_LEVEL_BIN_PATH_EX = "LocalConfig/SubLevelData";
    public const string SUB_LEVEL_BIN_PATH = "LocalConfig/SubLevelData/";
    public const string SUB_LEVEL_BIN_PATH_ASSERT = "Assets/Resources/LocalConfig/SubLevelData/";
}

/// <summary>
/// Address of one monster: _flockId picks the flock array entry, _index the monster inside it, and
/// _patrolId defaults to -1.
/// </summary>
[Serializable]
public struct FlockIndex //怪物索引
{
    public int _flockId;
    public int _index;
    public int _patrolId;


    public FlockIndex(int flockId, int index, int patrolId = -1, int groupId = 0)
    {
        _flockId = flockId;
        _index = index;
        _patrolId = patrolId;
    }

    /// <summary>
    /// Ignores _patrolId, so two indexes naming the same monster with different patrol ids are
    /// equal.
    /// </summary>
    private bool Equal(FlockIndex index)
    {
        return _flockId == index._flockId && _index == index._index;
    }

    /// <summary>
    /// Orders by flock first, then by monster index, and returns the raw difference. Example: (2,0)
    /// against (1,9) gives 1, and (1,3) against (1,5) gives -2; _patrolId plays no part.
    /// </summary>
    public int CompareTo(FlockIndex index)
    {
        if (index._flockId != _flockId) return _flockId - index._flockId;
        return _index - index._index;
    }

}

/// <summary>
/// Component put on editor scene objects to record which kind of level data each object stands for
/// and where that data sits in the level arrays.
/// </summary>
public class LevelEditDataAttr : MonoBehaviour
{
    public enum EditType
    {
        [StaticCaption("主角")]
        Player,
        [StaticCaption("怪物")]
        Enemy,
        [StaticCaption("怪群触发器")]
        Trigger,
        [StaticCaption("场景怪")]
        SceneEnemy,
        [StaticCaption("怪群")]
        SceneFlock,
        [StaticCaption("阻挡点")]
        SceneBlock,
        [StaticCaption("怪群组")]
        SceneFlockGroup,
        [StaticCaption("跳转点")]
        SceneSwitch,
        [StaticCaption("巡逻点")]
        PatrolPoint,
        [StaticCaption("备用组")]
        SpareGroup,
        [StaticCaption("备用点")]
        SparePoint,
        [StaticCaption("NPC")]
        NPC,
        [StaticCaption("Npc巡逻点")]
        NpcPatrolPoint,
        [StaticCaption("安全区")]
        SafeArea,
        [StaticCaption("野外怪群触发器")]
        FieldTrigger,
        [StaticCaption("野外怪群")]
        FeildEnemyFlock,
        [StaticCaption("野外怪")]
        FieldEnemy,
        [StaticCaption("随机宝箱")]
        RandomBox,
    }

    public EditType editType;
    public int RoleID;
    public bool ValidFlag;
    /// <summary>
    /// Starts at -1 for flock, index and patrol id. It must be set to real positions before being
    /// passed to GetMosnter or GetFeildMosnter, which index arrays directly.
    /// </summary>
    public FlockIndex IndexID = new FlockIndex(-1, -1, -1, 0);
    public int nGroupID;

    public string GetName()
    {
        return GetObjectName(editType);
    }

    /// <summary>
    /// Returns a name prefix, with a trailing underscore for every type but Player. SceneFlock
    /// falls through to the SceneBlock_ prefix. SafeArea, FieldTrigger, FeildEnemyFlock, FieldEnemy
    /// and RandomBox have no case, so they log an error and yield UNKNOW.
    /// </summary>
    public static string GetObjectName(EditType type)
    {
        switch (type)
        {
            case EditType.Player:
                return "Player";
            case EditType.Enemy:
                return "Enemy_";
            case EditType.Trigger:
                return "TriggerObject_";
            case EditType.SceneEnemy:
                return "SceneEnemy_";
            case EditType.SceneFlock:
            case EditType.SceneBlock:
                return "SceneBlock_";
            case EditType.SceneFlockGroup:
                return "SceneFlockGroup_";
            case EditType.SceneSwitch:
                return "SceneSwitch_";
            case EditType.PatrolPoint:
                return "PatrolPoint_";
			case EditType.NpcPatrolPoint:
				return "NpcPatrolPoint_";
            case EditType.SpareGroup:
                return "SpareGroup_";
            case EditType.SparePoint:
                return "SparePoint_";
            case EditType.NPC:
                return "NPC_";
            default:
                Debugger.LogError("invalid edit type" + type);
                return "UNKNOW";
        }
    }
}

/// <summary>
/// Progress of one mission goal: number is the current progress and finishNumber the target, held
/// in anti-cheat obscured types. Call Init once to subscribe, Update every frame for combo goals,
/// and UnInit to unsubscribe, with conditionID unchanged in between.
/// </summary>
public class LevelMissionCondition
{
    public LevelMissionConditionType conditionID;
    public ObscuredFloat number;
    public ObscuredFloat finishNumber;
    private ObscuredInt tempCombo;
    private ObscuredFloat ComboTime;
    private bool IsCombo = false;

    /// <summary>
    /// The id is cast to the enum unchecked. finishNum must parse as a float under the current
    /// culture, or float.Parse throws FormatException.
    /// </summary>
    public LevelMissionCondition(int id, ObscuredString finishNum)
    {
        conditionID = (LevelMissionConditionType)id;
        number = 0;
        finishNumber = float.Parse(finishNum);
    }
    
    /// <summary>
    /// Each condition type subscribes only the handlers it needs. WithinTimeSuccess, StandTime and
    /// UseGrandeKillNumber register nothing, so their number changes only if other code writes the
    /// public field.
    /// </summary>
    public void Init()
    {
        switch(conditionID)
        {
            case LevelMissionConditionType.HealthPercent:
                // Health goals start as met (1) and are re-evaluated on every player damage and
                // battle item use.
                number = 1;
                Messenger.AddListener<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", ProccessHealthPercent);
                Messenger.AddListener<Agent>("MSG_BATTLEITEM_USE", OnBattleItemUse);
                break;
            case LevelMissionConditionType.ComboKillNumber:
                tempCombo = 0;
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessComboKillNumber);
                break;
            case LevelMissionConditionType.HeadShootNumber:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessHeadShootNumber);
                break;
            case LevelMissionConditionType.KillAppointEnemy:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillAppointEnemy);
                break;
            case LevelMissionConditionType.WithinTimeSuccess:      
                break;
            case LevelMissionConditionType.KillAllEnemy:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillAllEnemy);
                break;
            case LevelMissionConditionType.StandTime:
                break;
            case LevelMissionConditionType.UseGrandeKillNumber:
                break;
            case LevelMissionConditionType.Success:
                Messenger.AddListener<LevelType, int>("MSG_BATTLE_VICTORY", ProccessSuccess);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Must mirror Init's subscriptions one for one. Each call builds a delegate equal to the one
    /// added in Init, since delegate equality compares target and method.
    /// </summary>
    public void UnInit()
    {
        switch (conditionID)
        {
            case LevelMissionConditionType.HealthPercent:
                Messenger.RemoveListener<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", ProccessHealthPercent);
                Messenger.RemoveListener<Agent>("MSG_BATTLEITEM_USE", OnBattleItemUse);
                break;
            case LevelMissionConditionType.ComboKillNumber:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessComboKillNumber);
                break;
            case LevelMissionConditionType.HeadShootNumber:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessHeadShootNumber);
                break;
            case LevelMissionConditionType.KillAppointEnemy:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillAppointEnemy);
                break;
            case LevelMissionConditionType.WithinTimeSuccess:
                break;
            case LevelMissionConditionType.KillAllEnemy:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillAllEnemy);
                break;
            case LevelMissionConditionType.StandTime:
                break;
            case LevelMissionConditionType.UseGrandeKillNumber:
                break;
            case LevelMissionConditionType.Success:
                Messenger.RemoveListener<LevelType, int>("MSG_BATTLE_VICTORY", ProccessSuccess);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ignores its argument and re-reads the hero from LevelSys, so an item that restores health
    /// can turn the goal back on. Example: 45/100 = 0.45 against a target of 0.5 gives 0, and
    /// healing to 70 gives 0.7 and sets 1.
    /// </summary>
    private void OnBattleItemUse(Agent arg1)
    {
        LevelSys sys = LevelSys.Instance;
        Agent agent = (Agent)sys.GetHero();
        if (agent == null)
            return;

        AgentBlackBoard bb = agent.BlackBoard;
        if (bb.Health / bb.BaseSetup.MaxHealth >= finishNumber)
        {
            number = 1;
        }
        else
        {
            number = 0;   
        }
    }

    /// <summary>
    /// Closes an open combo once Time.time passes ComboTime and keeps the best streak: number
    /// becomes the larger of tempCombo and its old value, then the streak restarts. Example: kills
    /// at t=0, 3 and 7 leave tempCombo 3 and ComboTime 12, and the first Update after t=12 raises
    /// number to 3 if it was lower.
    /// </summary>
    public void Update()
    {
        //目前只有连击
        if (IsCombo && Time.time > ComboTime)
        {
            IsCombo = false;
            number = (tempCombo > number) ? (float)tempCombo : (float)number;
            tempCombo = 0;
        }
    }

    //生命值>=指定百分比
    private void ProccessHealthPercent(Agent agent, AgentActionInjury actionInjury)
    {
        LevelSys sys = LevelSys.Instance;
        Agent heroAgent = (Agent)sys.GetHero();
        if (heroAgent == null)
            return;

        AgentBlackBoard bb = heroAgent.BlackBoard;
        // The damage message's agent is not used. The ratio is read from the hero each time, so
        // the goal reflects current health, not the lowest reached.
        if (bb.Health / bb.BaseSetup.MaxHealth >= finishNumber)
        {
            number = 1;
        }
        else
        {
            number = 0;
        }
    }

    //x秒内杀敌，计数x
    private void ProccessComboKillNumber(Agent agent, AgentActionDeath actionDeath)
    {
        // Once a streak has reached the target, each further kill pins number at finishNumber
        // without extending the window.
        if (tempCombo >= finishNumber)
        {
            number = finishNumber;
            return;
        }
        // Each kill moves the window end to five seconds after that kill, so kills spaced less
        // than five seconds apart build one streak.
        ComboTime = Time.time + 5f;
        if (IsCombo == false)
        {
            IsCombo = true;
        }
        if (Time.time < ComboTime)
        {
            tempCombo++;
        }
    }

    //爆头杀敌x次
    private void ProccessHeadShootNumber(Agent agent, AgentActionDeath actionDeath)
    {
        // Counts one per head-shot kill until number reaches finishNumber; kills on other body
        // parts change nothing. Example: with a target of 3, the third head-shot kill sets number
        // to 3 and later kills return early.
        if (number >= finishNumber)
            return;
        if (actionDeath.BodyPart == BodyPart.Head)
        {
            if (number < finishNumber)
            {
                number += 1f;
            }
            else
            {
                number = finishNumber;
            }
        }
    }

    //杀死特定敌人
    private void ProccessKillAppointEnemy(Agent agent, AgentActionDeath actionDeath)
    {
        // Here finishNumber holds the target enemy id. number becomes that id when the EAttr id of
        // the agent sent with the death message matches, an int compared against a float.
        var attr = agent.BlackBoard.ModelData.EAttr;
        if (attr.id == finishNumber)
            number = attr.id;
    }

    //全灭
    private void ProccessKillAllEnemy(Agent agent, AgentActionDeath actionDeath)
    {
        // Checked on every enemy death; number jumps to finishNumber only when LevelSys reports
        // both that every enemy is dead and that every batch is over.
        LevelSys sys = LevelSys.Instance;
        if (sys.IsAllEnemyDied() && sys.IsAllBatchOver())
            number = finishNumber;
    }

    //胜利
    private void ProccessSuccess(LevelType type, int levelID)
    {
        // Any victory message completes the goal; the level type and id it carries are not
        // checked.
        number = finishNumber;
    }
}
