/*
 * Serializable attribute sets that can be edited as plain fields and then copied onto the game's
 * PlayerAttr and EnemyAttr objects. Each Trans method writes its fields one by one into the object
 * passed by ref and creates nothing new. Passing by ref lets the writes reach the caller's
 * variable even if the target type is a value type.
 */
using UnityEngine;
using System;

[Serializable]
public class DebugPlayerAttr
{
    public int id;
    public int heroModel;
    public string heroName;
    public string heroDescribe;
    public string pic;
    public string heroExtra;
    public int heroCombat;
    public int heroHp;
    public float runSpeed;
    public float walkSpeed;
    public int heroDef;
    public int heroSex;
    public int weaponid;
    public int weaponlv;
    public DebugPlayerAttr()
    {
    }
    /// <summary>
    /// Copies id through heroSex. pic, weaponid and weaponlv are not copied, so the target keeps
    /// whatever it held for those fields.
    /// </summary>
    public void TransPlayerAttr(ref PlayerAttr playerAttr)
    {
        playerAttr.id = id;
        playerAttr.heroModel = heroModel;
        playerAttr.heroName = heroName;
        playerAttr.heroDescribe = heroDescribe;
        playerAttr.heroExtra = heroExtra;
        playerAttr.heroCombat = heroCombat;
        playerAttr.heroHp = heroHp;
        playerAttr.runSpeed = runSpeed;
        playerAttr.walkSpeed = walkSpeed;
        playerAttr.heroDef = heroDef;
        playerAttr.heroSex = heroSex;
    }
}


[Serializable]
public class DebugEnemyAttr
{
    /// <summary>
    /// Field initializers give a complete enemy even when nothing is edited. The default weaponIds
    /// string holds two ids separated by a comma.
    /// </summary>
    public int id = 20017;
    public int modelId = 20001;
    public int type = 1;
    public string name = "Test";
    public int level = 1;
    public int hp = 100;
    public int defense = 1;
    public float runSpeed = 6;
    public float walkSpeed = 6;
    public string weaponIds = "1201001,1301001";
    public int aiId;
    public int itemId;
    public int itemPower;
    public int itemIntervalTime;
    public int dropId;
    public int points;       //可积分次数	
    public int dropBlessId;
    public int attack;  //进攻力
    public int hitProbability = 1;//命中概率 取值（1-100）	
    public string pic; //图片

    /// <summary>
    /// Copies every field except hp; the target's hp is left as it was.
    /// </summary>
    public void TransEnemyAttr(ref EnemyAttr enemyAttr)
    {
        enemyAttr.id = id;
        enemyAttr.modelId = modelId;
        enemyAttr.type = type;
        enemyAttr.name = name;
        enemyAttr.level = level;
        enemyAttr.defense = defense;
        enemyAttr.runSpeed = runSpeed;
        enemyAttr.walkSpeed = walkSpeed;
        enemyAttr.weaponIds = weaponIds;
        enemyAttr.aiId = aiId;
        enemyAttr.itemId = itemId;
        enemyAttr.itemPower = itemPower;
        enemyAttr.itemIntervalTime = itemIntervalTime;
        enemyAttr.dropId = dropId;
        enemyAttr.points = points;
        enemyAttr.dropBlessId = dropBlessId;
        enemyAttr.attack = attack;
        enemyAttr.hitProbability = hitProbability;
        enemyAttr.pic = pic;
    }
}
