/*
 * Behaviour for the level-fail screen: showing it plays the level_fail clip, and its buttons log
 * chapter statistics and switch scenes. Exit goes to hall scene 0 and Again reloads the current
 * level. The getweapon button leads to hall scene 1 and the weaponupdate button to hall scene 2.
 */
using UnityEngine;
using XLua;

[LuaCallCSharp]
public class ClearanceFail : MonoBehaviour
{
    public void Show(bool bShow)
    {
        gameObject.SetActive(bShow);
        if (bShow)
        {
            SoundMgr.Instance.PlayClip("level_fail");
        }
    }

    void InitComp()
    {
        UIHelper.AddClickCallback(transform, "btns/exit", OnClickExit);
        UIHelper.AddClickCallback(transform, "btns/again", OnClickAgain);
        UIHelper.AddClickCallback(transform, "reward/getweapon/bg", OnWeaponUpdate);
        UIHelper.AddClickCallback(transform, "reward/weaponupdate/bg", OnGetWeapon);
    }

    void OnClickExit(GameObject go)
    {
        DataStatistics.StatisticsChapterState(ChapterState.Exite, LevelSys.Instance.GetCurLevelID());
        HallSys.Instance.GotoScene(0);
    }

    void OnWeaponUpdate(GameObject go)
    {
        HallSys.Instance.GotoScene(1);
    }

    void OnGetWeapon(GameObject go)
    {
        HallSys.Instance.GotoScene(2);
    }

    /// <summary>
    /// recordTime is set to the current time before the Enter statistic is logged for the reloaded
    /// level.
    /// </summary>
    void OnClickAgain(GameObject go)
    {
        DataStatistics.recordTime = Time.time;
        DataStatistics.StatisticsChapterState(ChapterState.Enter, LevelSys.Instance.GetCurLevelID());
        int levelID = LevelSys.Instance.GetCurLevelID();
        LevelSys.Instance.GotoScene(levelID);
    }

    void Awake()
    {
        InitComp();
    }
}
