/*
 * Collects the string keys that name game messages, grouped into scene loading, level triggers,
 * player and enemy state, cutscenes, data updates, vehicles, weapons, guides, warnings, victory
 * and UI load events. Each value is identical to its own field name, so the text itself identifies
 * the message. Because the fields are const, C# copies their values into every compiled reference,
 * so changing a value only reaches code that is recompiled against it.
 */
using UnityEngine;

public class MSG_DEFINE {

    /// <summary>
    /// Every value equals its field name, and C# forbids duplicate field names in one class, so no
    /// two keys here collide. Keep that pairing when adding a key.
    /// </summary>
    public const string MSG_SCENE_LOAD_PRE = "MSG_SCENE_LOAD_PRE";//场景加载之前
    public const string MSG_SCENE_LOAD_COMPLETE = "MSG_SCENE_LOAD_COMPLETE";//场景加载完成
    public const string MSG_SCENE_INIT_COMPLETE = "MSG_SCENE_INIT_COMPLETE";//场景中初始化完成

    public const string MSG_SCENE_ENTER_SAFE_AREA = "MSG_SCENE_ENTER_SAFE_AREA";//进入安全区
    public const string MSG_SCENE_EXIT_SAFE_AREA = "MSG_SCENE_EXIT_SAFE_AREA";//离开安全区
    public const string MSG_HIDE_LEVEL_LOADING_COMPLETE = "MSG_HIDE_LEVEL_LOADING_COMPLETE";//关卡隐藏完成

    /// <summary>
    /// Its text differs from MSG_LEVEL_TRIGGER_DONE below, so the two name separate messages even
    /// though both concern triggers.
    /// </summary>
    public const string MSG_LEVEL_TRIGGER_READY = "MSG_LEVEL_TRIGGER_READY";

    public const string MSG_LEVEL_TRIGGER_DONE = "MSG_LEVEL_TRIGGER_DONE";//触发域触发

    /// <summary>
    /// This key is separate from MSG_ENDLESS_ENEMY_BATCH_OVER further down, so matching one never
    /// matches the other.
    /// </summary>
    public const string MSG_LEVEL_BATCH_OVER = "MSG_LEVEL_BATCH_OVER";//上一批触发域完成

    public const string MSG_LEVEL_TRIGGER_DONE_SCRIPT = "MSG_LEVEL_TRIGGER_DONE_SCRIPT";//触发域触发剧本

    public const string MSG_LEVEL_CREATE_NEXT_TRIGGER = "MSG_LEVEL_CREATE_NEXT_TRIGGER";//创建下一波敌人

    public const string MSG_LEVEL_SINGLE_ALL_ENEMY_KNOWED = "MSG_LEVEL_SINGLE_ALL_ENEMY_KNOWED";

    public const string MSG_LEVEL_CREATE_BATCH = "MSG_LEVEL_CREATE_BATCH";    //创建整批敌人(同时发现)

    #region 角色相关
    public const string MSG_PLAYER_REALIVE = "MSG_PLAYER_REALIVE";    //重生
    public const string MSG_PLAYER_DAMAGE = "MSG_PLAYER_DAMAGE";      //坦克掉血
    public const string MSG_PLAYER_DEATH = "MSG_PLAYER_DEATH";        //坦克死亡
    #endregion

    #region 属性面板
    public const string MSG_UPDATE_ROLE_INFO_PANEL = "MSG_UPDATE_ROLE_INFO_PANEL"; //刷新英雄属性面板 
    public const string MSG_ATTR_CHANGE = "MSG_ATTR_CHANGE"; //属性变更
    #endregion

    public const string MSG_ENEMY_DEATH = "MSG_ENEMY_DEATH";//敌人死亡
    public const string MSG_ENEMY_BORN = "MSG_ENEMY_BORN";//敌人重生
    public const string MSG_ENEMY_DAMAGE = "MSG_ENEMY_DAMAGE";//敌人掉血

    public const string MSG_LEVEL_CLEARANCE = "MSG_LEVEL_CLEARANCE";//关卡完成
    public const string MSG_LEVEL_BEGIN_CLEARANCE = "MSG_LEVEL_BEGIN_CLEARANCE";//关卡开始

    public const string MSG_BATTLEUI_INITED = "MSG_BATTLEUI_INITED";//BATTLEUI初始化完成

    #region

    public const string MSG_TASK_COMPLETE = "MSG_TASK_COMPLETE";           //关卡完成每个子任务
    public const string MSG_TASK_FAIL = "MSG_TASK_FAIL";              //任务失败
    #endregion

    #region 剧本事件

    /// <summary>
    /// END and OVER are distinct strings, so code keyed to the end of a cutscene and code keyed to
    /// playback finishing use different messages.
    /// </summary>
    public const string MSG_CUTSCENE_BEGIN = "MSG_CUTSCENE_BEGIN";      //剧本开始
    public const string MSG_CUTSCENE_END = "MSG_CUTSCENE_END";         //剧本结束
    public const string MSG_CUTSCENE_OVER = "MSG_CUTSCENE_OVER";       //剧本播放完

    #endregion

    #region  物品使用
    public const string MSG_BATTLEITEM_USE = "MSG_BATTLEITEM_USE";    //物品使用
    #endregion

    #region 数据服务更新

    /// <summary>
    /// The basic data update and the consumable update are separate keys, so a change to one does
    /// not carry the other's name.
    /// </summary>
    public const string MSG_DATA_UPDATE = "MSG_DATA_UPDATE";          //基础数据更新    

    public const string MSG_CONSUME_UPDATE = "MSG_CONSUME_UPDATE";    //消耗品更新
    #endregion

    #region 载具相关

    public const string MSG_TRIGGER_VEHICLER = "MSG_TRIGGER_VEHICLER";    //触发角色坐载具
    public const string MSG_DRIVE_VEHICLER = "MSG_DRIVE_VEHICLER";        //驾驶载具
    #endregion

    #region 武器相关

    public const string MSG_WEAPON_CASTHIT = "MSG_WEAPON_CASTHIT";        //武器碰撞盒释放
    #endregion

    #region Change Tank
    public const string MSG_CHANGE_TANK = "MSG_CHANGE_TANK";        // 切换坦克 
    #endregion

    #region 新手引导
    public const string MSG_GUIDE_TRIGGER = "MSG_GUIDE_TRIGGER";        //新手引导触发
    public const string MSG_GUIDE_SUB_STEP_FINISH = "MSG_GUIDE_SUB_STEP_FINISH";  //子步骤结束
    public const string MSG_GUIDE_STEP_FINISH = "MSG_GUIDE_STEP_FINISH";  //结束    
    #endregion

    #region 云层预警
    public const string MSG_EARLYWARNING = "MSG_EARLYWARNING";
    public const string MSG_EARLYWARNING_ISENTER = "MSG_EARLYWARNING_ISENTER";
    #endregion

    #region 游戏胜利
    public const string MSG_PLAY_UI_FULLSCREEN_EFX = "MSG_PLAY_UI_FULLSCREEN_EFX";
    public const string MSG_BATTLE_VICTORY = "MSG_BATTLE_VICTORY";
    public const string MSG_BATTLE_TIMEOVER = "MSG_BATTLE_TIMEOVER";
    #endregion


    /// <summary>
    /// This key and the next carry no MSG_ prefix, because they follow the same rule of value equal
    /// to field name.
    /// </summary>
    public const string WEAPON_SIGHT_CHANGE = "WEAPON_SIGHT_CHANGE"; //准星改变

    /// <summary>
    /// Distinct from MSG_LOAD_LEVEL_FINISH further down; the two strings differ, so they remain
    /// separate messages despite similar remarks.
    /// </summary>
    public const string LEVEL_LOADING_COMPLETE = "LEVEL_LOADING_COMPLETE"; //关卡加载完成

    /// <summary>
    /// 音乐播放管理
    /// </summary>
    public const string MSG_BATTLE_MUSIC_CONTROL = "MSG_BATTLE_MUSIC_CONTROL"; //观战时另一块板子停止关的音乐

    public const string MSG_AUTOFIRE_CONTROL = "MSG_AUTOFIRE_CONTROL"; //观战时另一块板子停止智能开火

    public const string MSG_UPDATA_LEVEL = "MSG_UPDATA_LEVEL"; //更新坦克等级

    public const string MSG_UPDATA_EXP = "MSG_UPDATA_EXP"; //更新坦克经验值

    public const string MSG_ENDLESS_ENEMY_BIRTH = "MSG_ENDLESS_ENEMY_BIRTH"; //无尽副本敌人重生

    public const string MSG_STRENGTHEN_WEAPON = "MSG_STRENGTHEN_WEAPON";//武器强化

    public const string MSG_CREATE_WEAPON = "MSG_CREATE_WEAPON";//创造武器

    public const string MSG_BUY_WEAPON = "MSG_BUY_WEAPON";//购买武器

    public const string MSG_GET_GUN_GUIDE = "MSG_GET_GUN_GUIDE";//进入新手引导 

    public const string MSG_BUY_CALLBACK = "MSG_BUY_CALLBACK";//SDK购买成功

    public const string MSG_PVP_BATTLE_FINISH = "MSG_PVP_BATTLE_FINISH";//PVP也游戏结束(赢了)

    public const string MSG_ENDLESS_BATTLE_FINISH = "MSG_ENDLESS_BATTLE_FINISH";//无尽副本结束

    public const string MSG_GUARD_BATTLE_FINISH = "MSG_GUARD_BATTLE_FINISH";//保护公主

    public const string MSG_USEITEM = "MSG_USEITEM";//使用物品

    public const string MSG_UP_TASK_UI = "MSG_UP_TASK_UI";//更新任务界面

    /// <summary>
    /// The mixed letter case is part of the key, so any code naming this message by literal text
    /// must match it character for character.
    /// </summary>
    public const string MSG_ClEAT_ClEARANCE_BATTLE = "MSG_ClEAT_ClEARANCE_BATTLE";//远征作弊

    public const string MSG_LOAD_LEVEL_FINISH = "MSG_LOAD_LEVEL_FINISH";//关卡加载完

    public const string MSG_LOAD_MAIN_FINISH = "MSG_LOAD_MAIN_FINISH";//主界面加载完

    public const string MSG_LOAD_STORAGE_FINISH = "MSG_LOAD_STORAGE_FINISH";//储存界面加载完成

    public const string MSG_LOAD_SHOP_FINISH = "MSG_LOAD_SHOP_FINISH";//商店界面加载完成

    public const string MSG_BUY_FINISH = "MSG_BUY_FINISH";//商店购买成功

    public const string MSG_LOAD_MAIN_EXIT = "MSG_LOAD_MAIN_EXIT";//主界面退出

    public const string MSG_LOAD_BATTLE_FINISH = "MSG_LOAD_BATTLE_FINISH";//战斗界面加载完成

    public const string MSG_LOAD_TASK_FINISH = "MSG_LOAD_TASK_FINISH";//唯一任务界面加载完成

    public const string MSG_HITSPLIDE_DAMAGE = "MSG_HITSPLIDE_DAMAGE";//溅射计算伤害

    /// <summary>
    /// Its text differs from MSG_LEVEL_BATCH_OVER, so the endless-mode group and the level trigger
    /// batch are signalled under separate keys.
    /// </summary>
    public const string MSG_ENDLESS_ENEMY_BATCH_OVER = "MSG_ENDLESS_ENEMY_BATCH_OVER"; //无尽模式中一组怪物全部消灭(PLAYER打死/BOSS跑掉)

    public const string MSG_LEVEL_ENEMY_DROP = "MSG_LEVEL_ENEMY_DROP";//副本怪物掉落

    public const string MSG_PVP_SET_EXIT = "MSG_PVP_SET_EXIT";    // 退出界面

    public const string MSG_GET_NAME_SUCCE = "MSG_GET_NAME_SUCCE";//成功获取游戏页面的名字
}
