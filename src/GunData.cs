/*
 * Builds the runtime stats of one gun, for a player-owned weapon or for an enemy's. Configuration
 * rows are looked up by composite integer keys and expanded through a linear per-level formula
 * into current, next-level and maximum attribute sets, each with a combat power score. The public
 * Init recomputes only what its changed arguments need. EnemyInit fills current stats straight
 * from an enemy table. Both end by calling Reset, which derives fire interval and clip size from
 * the current attributes and refills the clip.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

/// <summary>
/// 枪支动态数据结构
/// </summary>
public class GunData : ActorDataComp
{
    public ObscuredInt UniqueID;                //唯一ID(玩家仓库唯一ID)
    public ObscuredInt WeaponID;                //武器ID
    public ObscuredInt WeaponLv;                //强化等级
    /// <summary>
    /// Also passed as the level when maxAttr is computed, so the maximum stats are those at level
    /// 40.
    /// </summary>
    public ObscuredInt WeaponMaxLv = 40;        //强化最大等级
    public ObscuredInt WeaponQuality;           //品质
    public ObscuredInt WeaponQualityGrade;      //品质等级
    public ObscuredInt WeaponMaxQualityGrade = 5;//品质最大等级

    /// <summary>
    /// Refilled to curAttr.magazineSize each time Reset runs.
    /// </summary>
    public ObscuredInt AmmoInClip;              //当前弹夹内子弹数
    public ObscuredInt MaxAmmoInClip;           //当前弹夹可装子弹数

    public WeaponConfig WeaponConfig;           //当前武器配置数据

    public Vector3 WeaponCameraVec;             //武器摄像机位置偏移
    public Vector3 WeaponCameraEularAngles;     //武器摄像机角度偏移
    public Vector3 WorldCameraVec;              //世界摄像机位置偏移

    /// <summary>
    /// Seconds between shots, set by Reset as the reciprocal of curAttr.fireRate.
    /// </summary>
    public ObscuredFloat FireInterval;          //射击间隔
    /// <summary>
    /// Read from the cost table only for levels below 40, so at level 40 or above it keeps whatever
    /// value it held before.
    /// </summary>
    public ObscuredFloat LevelUpCostNum;        //当前升级消耗数量

    /// <summary>
    /// GeneralAttr is a struct held by value, so the Init methods assign each member of this field
    /// in place rather than building a new set.
    /// </summary>
    public GeneralAttr curAttr;                 //枪支通用属性,当前
    public ObscuredInt curCombatPower;          //当前战斗力
    public GeneralAttr nextAttr;                //枪支通用属性,下一等级
    public ObscuredInt nextCombatPower;         //下一等级战斗力
    public GeneralAttr maxAttr;                 //枪支通用属性
    public ObscuredInt maxCombatPower;          //最大战斗力

    public struct GeneralAttr
    {
        public ObscuredFloat  firePower;      //攻击力
        public ObscuredFloat penetrate;     //穿透(血量加成)
        public ObscuredFloat crit;           //暴击率
        public ObscuredFloat fireRate;      //攻速
        public ObscuredInt  magazineSize; //弹夹容量
        public ObscuredFloat reloadSpeed;   //装弹速度
        public ObscuredFloat accuracy;      //精准(命中率)
        public ObscuredFloat recoil;      //后坐力
        public ObscuredInt  weaponQualityCostNum; //品质强化所需材料数量
        public ObscuredFloat critDamage;  //暴击伤害(倍率)
        public ObscuredInt headshotDamage;//爆头额外伤害(固定加成值)
        public ObscuredFloat weaponPenetrate;//穿甲(固定加成值)
        public ObscuredInt bulletNum;  //子弹数量
        public ObscuredFloat accuracyAngle;  //射击度              
        public ObscuredFloat stabilityAngle;  //稳定度              
        public ObscuredFloat maxUpValue;  //向上最大偏移值              
        public ObscuredFloat upValue;  //向上偏移值              
        public ObscuredFloat downValue;  //向下偏移值              
        public ObscuredFloat shakeValue;  //摄像机上下震幅              
        public ObscuredFloat backSpeed;  //后坐力速率              
        public ObscuredFloat aimFov;  //瞄准相机视角              
        public ObscuredFloat aimAngle;  //瞄准稳定角度              
        public ObscuredFloat diffuseRatio;  //水平弥散比例              
        public ObscuredFloat skewRatio;  //前倾比例              
        public ObscuredFloat increaseSpped;  //向上增加速度              
        public ObscuredFloat decreaseSpeed;  //向下恢复速度              
        public ObscuredFloat accuracyShoot;  //子弹个数              
        public ObscuredFloat speed;  //移速              
        public ObscuredFloat impactRange;  //撞击范围              
        public ObscuredInt buffId;  //buff              
        public ObscuredInt buffStepSize;  //buff触发步长
    }

    public WeaponDataEnemy WeaponDataEnemy;     //野外敌人枪支动态数据

    public bool isAutoFull;                     //是否已弹夹全自动装填


    /// <summary>
    /// Loads the weapon row and splits its camera string on '|' into weapon camera offset, world
    /// camera offset and weapon camera angles. If the string is empty or does not split into
    /// exactly three parts, all three vectors keep their previous values.
    /// </summary>
    private void Init(int weaponConfigID)
    {
        WeaponConfig = ConfigDataHelper.GetConfigDataById<WeaponConfig>(WeaponConfig.tableName, weaponConfigID);

        string info = WeaponConfig.cameraInfo;
        if (!string.IsNullOrEmpty(info))
        {
            string[] _vecs = info.Split('|');
            if (3 == _vecs.Length)
            {
                WeaponCameraVec = UnGfx.Str2Vector3(_vecs[0]);
                WorldCameraVec = UnGfx.Str2Vector3(_vecs[1]);
                WeaponCameraEularAngles = UnGfx.Str2Vector3(_vecs[2]);
            }
        }
    }


    /// <summary>
    /// Linear growth per level: level 1 gives x, and each further level adds y. For example x = 10,
    /// y = 2, n = 5 gives 10 + 2 * 4 = 18. With y = 0 the result is x at every level.
    /// </summary>
    private float Formual(float x, float y, int n)
    {
        return x + y * (n - 1);
    }
    private int Formual(int x, int y, int n)
    {
        return x + y * (n - 1);
    }
    /// <summary>
    /// Recomputes player weapon stats from configuration tables. When the level and both quality
    /// values equal the stored ones, only WeaponID is written and every derived value is left as it
    /// was.
    /// </summary>
    public void Init(ObscuredInt weaponID, ObscuredInt lv, ObscuredInt qa, ObscuredInt qaLv)
    {
        //同一样武器，只需要读一次配置
        if (WeaponID != weaponID)
        {
            Init(weaponID);
        }

        WeaponID = weaponID;

        // Composite row key for the initial and promote tables. For example weaponID 12, quality
        // 3, grade 2 gives 12000 + 300 + 2 = 12302. The three parts stay distinct only while the
        // grade is below 100 and the quality below 10.
        int dataKey = weaponID * 1000 + qa * 100 + qaLv;

        if (WeaponLv != lv || WeaponQuality != qa || WeaponQualityGrade != qaLv)
        {
            // Level is stored here, but the quality fields are written only inside the next
            // branch, so its test still compares against the previous quality.
            WeaponLv = lv;

            WeaponInitial initData = ConfigDataHelper.GetConfigDataById<WeaponInitial>(WeaponInitial.tableName, dataKey);

            WeaponPromote promoteData = ConfigDataHelper.GetConfigDataById<WeaponPromote>(WeaponPromote.tableName, dataKey);

            if (lv < 40)
            {
                var costData = ConfigDataHelper.GetConfigDataById<WeaponLvupCost>(WeaponLvupCost.tableName, lv);
                LevelUpCostNum = costData.cost;
            }

            // Maximum stats depend on quality and grade but not on the current level, so they are
            // rebuilt only when quality or grade changed.
            if (WeaponQuality != qa || WeaponQualityGrade != qaLv)
            {
                WeaponQuality = qa;

                WeaponQualityGrade = qaLv;

                maxAttr.firePower = Formual(initData.firePower, promoteData.firePower, WeaponMaxLv);
                maxAttr.penetrate = Formual(initData.penetrate, promoteData.penetrate, WeaponMaxLv);
                maxAttr.crit = Formual(initData.crit, promoteData.crit, WeaponMaxLv);
                maxAttr.fireRate = Formual(initData.fireRate, promoteData.fireRate, WeaponMaxLv);
                // Magazine size is rounded to the nearest whole number of rounds before it is
                // stored.
                maxAttr.magazineSize = Mathf.RoundToInt(Formual(initData.magazineSize, promoteData.magazineSize, WeaponMaxLv));
                maxAttr.reloadSpeed = Formual(initData.reloadSpeed, promoteData.reloadSpeed, WeaponMaxLv);
                maxAttr.accuracy = Formual(initData.accuracy, promoteData.accuracy, WeaponMaxLv);
                maxAttr.recoil = Formual(initData.recoil, promoteData.recoil, WeaponMaxLv);
                // Members given 0 as the per-level step come straight from the initial row at
                // every level; only the eight members above them grow with level.
                maxAttr.weaponQualityCostNum = Formual(initData.weaponQualityCostNum, 0, WeaponMaxLv);
                maxAttr.critDamage = Formual(initData.critDamage, 0, WeaponMaxLv);
                maxAttr.headshotDamage = Formual(initData.headshotDamage, 0, WeaponMaxLv);
                maxAttr.weaponPenetrate = Formual(initData.weaponPenetrate, 0, WeaponMaxLv);
                maxAttr.bulletNum = Formual(initData.bulletNum, 0, WeaponMaxLv);
                maxAttr.accuracyAngle = Formual(initData.accuracyAngle, 0, WeaponMaxLv);
                maxAttr.stabilityAngle = Formual(initData.stabilityAngle, 0, WeaponMaxLv);
                maxAttr.maxUpValue = Formual(initData.maxUpValue, 0, WeaponMaxLv);
                maxAttr.upValue = Formual(initData.upValue, 0, WeaponMaxLv);
                maxAttr.downValue = Formual(initData.downValue, 0, WeaponMaxLv);
                maxAttr.shakeValue = Formual(initData.shakeValue, 0, WeaponMaxLv);
                maxAttr.backSpeed = Formual(initData.backSpeed, 0, WeaponMaxLv);
                maxAttr.aimFov = Formual(initData.aimFov, 0, WeaponMaxLv);
                maxAttr.aimAngle = Formual(initData.aimAngle, 0, WeaponMaxLv);
                maxAttr.diffuseRatio = Formual(initData.diffuseRatio, 0, WeaponMaxLv);
                maxAttr.skewRatio = Formual(initData.skewRatio, 0, WeaponMaxLv);
                maxAttr.increaseSpped = Formual(initData.increaseSpped, 0, WeaponMaxLv);
                maxAttr.decreaseSpeed = Formual(initData.decreaseSpeed, 0, WeaponMaxLv);
                maxAttr.accuracyShoot = Formual(initData.accuracyShoot, 0, WeaponMaxLv);
                maxAttr.speed = Formual(initData.speed, 0, WeaponMaxLv);
                maxAttr.impactRange = Formual(initData.impactRange, 0, WeaponMaxLv);

                // Damage over one full clip-and-reload cycle, scaled by the weapon's combat
                // factor. For example firePower 10, magazineSize 30, fireRate 10, reloadSpeed 2
                // and combat 1.5 give 10 * 30 / (30 / 10 + 2) * 1.5 = 300 / 5 * 1.5 = 90.
                maxCombatPower = Mathf.RoundToInt(maxAttr.firePower * maxAttr.magazineSize / (maxAttr.magazineSize / maxAttr.fireRate + maxAttr.reloadSpeed) * WeaponConfig.combat);
            }

            // Current stats are rebuilt on every call that reaches this block, including
            // level-only changes.
            curAttr.firePower = Formual(initData.firePower, promoteData.firePower, lv);
            curAttr.penetrate = Formual(initData.penetrate, promoteData.penetrate, lv);
            curAttr.crit = Formual(initData.crit, promoteData.crit, lv);
            curAttr.fireRate = Formual(initData.fireRate, promoteData.fireRate, lv);
            curAttr.magazineSize = Mathf.RoundToInt(Formual(initData.magazineSize, promoteData.magazineSize, lv));
            curAttr.reloadSpeed = Formual(initData.reloadSpeed, promoteData.reloadSpeed, lv);
            curAttr.accuracy = Formual(initData.accuracy, promoteData.accuracy, lv);
            curAttr.recoil = Formual(initData.recoil, promoteData.recoil, lv);
            curAttr.weaponQualityCostNum = Formual(initData.weaponQualityCostNum, 0, lv);
            curAttr.critDamage = Formual(initData.critDamage, 0, lv);
            curAttr.headshotDamage = Formual(initData.headshotDamage, 0, lv);
            curAttr.weaponPenetrate = Formual(initData.weaponPenetrate, 0, lv);
            curAttr.bulletNum = Formual(initData.bulletNum, 0, lv);
            curAttr.accuracyAngle = Formual(initData.accuracyAngle, 0, lv);
            curAttr.stabilityAngle = Formual(initData.stabilityAngle, 0, lv);
            curAttr.maxUpValue = Formual(initData.maxUpValue, 0, lv);
            curAttr.upValue = Formual(initData.upValue, 0, lv);
            curAttr.downValue = Formual(initData.downValue, 0, lv);
            curAttr.shakeValue = Formual(initData.shakeValue, 0, lv);
            curAttr.backSpeed = Formual(initData.backSpeed, 0, lv);
            curAttr.aimFov = Formual(initData.aimFov, 0, lv);
            curAttr.aimAngle = Formual(initData.aimAngle, 0, lv);
            curAttr.diffuseRatio = Formual(initData.diffuseRatio, 0, lv);
            curAttr.skewRatio = Formual(initData.skewRatio, 0, lv);
            curAttr.increaseSpped = Formual(initData.increaseSpped, 0, lv);
            curAttr.decreaseSpeed = Formual(initData.decreaseSpeed, 0, lv);
            curAttr.accuracyShoot = Formual(initData.accuracyShoot, 0, lv);
            curAttr.speed = Formual(initData.speed, 0, lv);
            curAttr.impactRange = Formual(initData.impactRange, 0, lv);
            curAttr.buffId = Formual(initData.buffId, 0, lv);

            // Turns a per-shot chance into a step count, so the buff triggers about once per that
            // many steps. A chance of 0.25 gives 4, and 0.3 gives ceil(3.33) = 4.
            float _buffChance = Formual(initData.buffChance, 0, lv);
            if (_buffChance > 0.001f)
            {
                // Rounding up keeps the step at 1 or more for any chance up to 1.
                curAttr.buffStepSize = Mathf.CeilToInt(1 / _buffChance);
            }
            else
            {
                // Chances of 0.001 or less are treated as never, which also avoids dividing by
                // zero or by a very small number.
                curAttr.buffStepSize = int.MaxValue;
            }
            
            // Same cycle formula as the maximum score, applied to the current level's stats.
            curCombatPower = Mathf.RoundToInt(curAttr.firePower * curAttr.magazineSize / (curAttr.magazineSize / curAttr.fireRate + curAttr.reloadSpeed) * WeaponConfig.combat);

            // Must come after curAttr is filled, since Reset reads its fire rate and magazine
            // size; it also refills the clip whenever stats are recomputed.
            Reset();
            // Preview of the stats one level up, computed from the same rows with lv + 1.
            nextAttr.firePower = Formual(initData.firePower, promoteData.firePower, lv + 1);
            nextAttr.penetrate = Formual(initData.penetrate, promoteData.penetrate, lv + 1);
            nextAttr.crit = Formual(initData.crit, promoteData.crit, lv + 1);
            nextAttr.fireRate = Formual(initData.fireRate, promoteData.fireRate, lv + 1);
            nextAttr.magazineSize = Mathf.RoundToInt(Formual(initData.magazineSize, promoteData.magazineSize, lv + 1));
            nextAttr.reloadSpeed = Formual(initData.reloadSpeed, promoteData.reloadSpeed, lv + 1);
            nextAttr.accuracy = Formual(initData.accuracy, promoteData.accuracy, lv + 1);
            nextAttr.recoil = Formual(initData.recoil, promoteData.recoil, lv + 1);
            nextAttr.weaponQualityCostNum = Formual(initData.weaponQualityCostNum, 0, lv + 1);
            nextAttr.critDamage = Formual(initData.critDamage, 0, lv + 1);
            nextAttr.headshotDamage = Formual(initData.headshotDamage, 0, lv + 1);
            nextAttr.weaponPenetrate = Formual(initData.weaponPenetrate, 0, lv + 1);
            nextAttr.bulletNum = Formual(initData.bulletNum, 0, lv + 1);
            nextAttr.accuracyAngle = Formual(initData.accuracyAngle, 0, lv + 1);
            nextAttr.stabilityAngle = Formual(initData.stabilityAngle, 0, lv + 1);
            nextAttr.maxUpValue = Formual(initData.maxUpValue, 0, lv + 1);
            nextAttr.upValue = Formual(initData.upValue, 0, lv + 1);
            nextAttr.downValue = Formual(initData.downValue, 0, lv + 1);
            nextAttr.shakeValue = Formual(initData.shakeValue, 0, lv + 1);
            nextAttr.backSpeed = Formual(initData.backSpeed, 0, lv + 1);
            nextAttr.aimFov = Formual(initData.aimFov, 0, lv + 1);
            nextAttr.aimAngle = Formual(initData.aimAngle, 0, lv + 1);
            nextAttr.diffuseRatio = Formual(initData.diffuseRatio, 0, lv + 1);
            nextAttr.skewRatio = Formual(initData.skewRatio, 0, lv + 1);
            nextAttr.increaseSpped = Formual(initData.increaseSpped, 0, lv + 1);
            nextAttr.decreaseSpeed = Formual(initData.decreaseSpeed, 0, lv + 1);
            nextAttr.accuracyShoot = Formual(initData.accuracyShoot, 0, lv + 1);
            nextAttr.speed = Formual(initData.speed, 0, lv + 1);
            nextAttr.impactRange = Formual(initData.impactRange, 0, lv + 1);
            // Uses the same cycle formula to give the next level's combat power.
            nextCombatPower = Mathf.RoundToInt(nextAttr.firePower * nextAttr.magazineSize / (nextAttr.magazineSize / nextAttr.fireRate + nextAttr.reloadSpeed) * WeaponConfig.combat);
        }
    }

    /// <summary>
    /// Sets up an enemy's gun. Unlike Init it always reloads the weapon configuration and
    /// recomputes its stats, and it forces quality and grade to 0. It writes only curAttr, so
    /// nextAttr, maxAttr and all combat power fields keep their previous values.
    /// </summary>
    public void EnemyInit(ObscuredInt weaponID, ObscuredInt lv)
    {
        Init(weaponID);

        WeaponID = weaponID;

        WeaponLv = lv;
        WeaponQuality = 0;
        WeaponQualityGrade = 0;

        // Enemy rows are keyed by weapon and level, as built by GetDataKey.
        WeaponDataEnemy = ConfigDataHelper.GetConfigDataById<WeaponDataEnemy>(global::WeaponDataEnemy.tableName, GetDataKey(weaponID, lv));

        // The step is 0 throughout this method, so each stat equals the table value. The cast to
        // int drops the fractional part of firePower before the integer overload runs.
        curAttr.firePower = Formual((int)WeaponDataEnemy.firePower, 0, lv);
        curAttr.penetrate = Formual(WeaponDataEnemy.penetrate, 0, lv);
        curAttr.crit = Formual(WeaponDataEnemy.crit, 0, lv);
        curAttr.fireRate = Formual(WeaponDataEnemy.fireRate, 0, lv);
        curAttr.magazineSize = Mathf.RoundToInt(Formual(WeaponDataEnemy.magazineSize, 0, lv));
        curAttr.reloadSpeed = Formual(WeaponDataEnemy.reloadTime, 0, lv);
        curAttr.accuracy = Formual(WeaponDataEnemy.accuracy, 0, lv);
        curAttr.recoil = Formual(WeaponDataEnemy.recoil, 0, lv);
        // Quality cost, crit damage and headshot damage are zeroed for enemy guns.
        curAttr.weaponQualityCostNum = 0;
        curAttr.critDamage = 0;
        curAttr.headshotDamage = 0;
        curAttr.weaponPenetrate = Formual(WeaponDataEnemy.weaponPenetrate, 0, lv);
        curAttr.bulletNum = Formual(WeaponDataEnemy.bulletNum, 0, lv);
        curAttr.accuracyAngle = Formual(WeaponDataEnemy.accuracyAngle, 0, lv);
        curAttr.stabilityAngle = Formual(WeaponDataEnemy.stabilityAngle, 0, lv);
        curAttr.maxUpValue = Formual(WeaponDataEnemy.maxUpValue, 0, lv);
        curAttr.upValue = Formual(WeaponDataEnemy.upValue, 0, lv);
        curAttr.downValue = Formual(WeaponDataEnemy.downValue, 0, lv);
        curAttr.shakeValue = Formual(WeaponDataEnemy.shakeValue, 0, lv);
        curAttr.backSpeed = Formual(WeaponDataEnemy.backSpeed, 0, lv);
        curAttr.aimFov = Formual(WeaponDataEnemy.aimFov, 0, lv);
        curAttr.aimAngle = Formual(WeaponDataEnemy.aimAngle, 0, lv);
        curAttr.diffuseRatio = Formual(WeaponDataEnemy.diffuseRatio, 0, lv);
        curAttr.skewRatio = Formual(WeaponDataEnemy.skewRatio, 0, lv);
        curAttr.increaseSpped = Formual(WeaponDataEnemy.increaseSpped, 0, lv);
        curAttr.decreaseSpeed = Formual(WeaponDataEnemy.decreaseSpeed, 0, lv);
        curAttr.accuracyShoot = Formual(WeaponDataEnemy.accuracyShoot, 0, lv);
        curAttr.impactRange = Formual(WeaponDataEnemy.impactRange, 0, lv);
        curAttr.speed = Formual(WeaponDataEnemy.speed, 0, lv);
        curAttr.buffId = Formual(WeaponDataEnemy.buffId, 0, lv);

        float _buffChance = 0 ;
        if (_buffChance > 0.001f)
        {
            curAttr.buffStepSize = Mathf.CeilToInt(1 / _buffChance);
        }
        else
        {
            curAttr.buffStepSize = int.MaxValue;
        }
        // Derives fire interval and clip capacity from the enemy stats just set, and fills the
        // clip.
        Reset();
    }

    /// <summary>
    /// For example weaponID 12 at level 5 gives 12 * 1000 + 5 = 12005. Keys stay distinct only
    /// while the level is below 1000.
    /// </summary>
    private ObscuredInt GetDataKey(ObscuredInt weaponID, ObscuredInt lv)
    {
        return weaponID * 1000 + lv;
    }

    /// <summary>
    /// Restores a full clip and the derived firing timing from curAttr. Both Init paths call it, so
    /// it must run after curAttr is set.
    /// </summary>
    public void Reset()
    {
        // For example a fire rate of 8 gives 0.125 seconds between shots. With a fire rate of 0,
        // float division gives infinity.
        FireInterval = 1 / (float)curAttr.fireRate;

        MaxAmmoInClip = curAttr.magazineSize;

        AmmoInClip = curAttr.magazineSize;
    }


}
