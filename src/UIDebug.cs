/*
 * Drives an in-game debug panel. Awake first resolves child objects by path, then wires each
 * button to a handler. The handlers turn on GM unlock flags, broadcast a battle victory for the
 * current level, or overwrite saved values with the number typed into the edit field. The top-left
 * root can be hidden with the exit button and shown again through Show.
 */
using UnityEngine;

public class UIDebug : UIBase
{
    private static UIDebug inst = null;
    public static UIDebug Instance
    {
        get
        {
            // Stays null until a UIDebug has run Awake; a later instance replaces the earlier one.
            return inst;
        }
    }

    #region Data
    GameObject objContainer;
    GameObject objScore; //编辑分数区域
    GameObject objTopLeft;
    UIInput edtScore;
    #endregion

    #region UnityScriptMethod

    protected void Awake()
    {
        InitComp();
        RegisterEvents();
    }

    #endregion

    #region PublicMethod
    #endregion

    #region PrivateMethod

    public void Show()
    {
        // Only reactivates the root panel; the container keeps whatever toggle state it had
        // before.
        if (!objTopLeft.activeSelf)
            objTopLeft.SetActive(true);
    }

    private void InitComp()
    {
        UIDebug.inst = this;
        objContainer = UIHelper.Child(transform, "topleft/Container").gameObject;
        objScore = UIHelper.Child(transform, "topleft/Edit").gameObject;
        edtScore = UIHelper.SubComponentGet<UIInput>(objScore.transform, "edt_score");
        objTopLeft = UIHelper.Child(transform, "topleft").gameObject;
    }

    void UnInit()
    {
    }

    private void RegisterEvents()
    {
        UIHelper.AddClickCallback(transform, "topleft/btn_debug", OnClickDebug);
        UIHelper.AddClickCallback(transform, "topleft/Container/btn_unlockallmode", OnClickUnlockAllMode);
        UIHelper.AddClickCallback(transform, "topleft/Container/btn_unlockalllevel", OnClickUnlockAllLevel);
        UIHelper.AddClickCallback(transform, "topleft/Container/btn_levelsucc", OnClickLevelSucc);
        UIHelper.AddClickCallback(transform, "topleft/Container/btn_editscore", OnClickEditScore);
        UIHelper.AddClickCallback(transform, "topleft/Container/btn_endlesswave", OnClickEndlessWave);
        UIHelper.AddClickCallback(transform, "topleft/Container/btn_pvpscore", OnClickPVPScore);
        UIHelper.AddClickCallback(transform, "topleft/Container/btn_editscore", OnClickEditScore);
        UIHelper.AddClickCallback(transform, "topleft/Container/btn_exit", OnClickExit);
    }


    #endregion

    #region Event

    void OnClickDebug(GameObject go)
    {
        // The edit area copies the container's new state, so both open and close together.
        objContainer.SetActive(!objContainer.activeSelf);
        objScore.SetActive(objContainer.activeSelf);
    }

    void OnClickUnlockAllMode(GameObject go)
    {
        GM.Instance.SetUnlockAllMode(true);
    }

    void OnClickUnlockAllLevel(GameObject go)
    {
        GM.Instance.SetUnlockAllLevel(true);
    }

    void OnClickLevelSucc(GameObject go)
    {
        // Fakes a win for the current level type and ID taken from LevelSys; the message's
        // listeners decide what a victory changes.
        Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY", LevelSys.Instance.GetLevelType(), LevelSys.Instance.GetCurLevelID());
    }

    void OnClickEditScore(GameObject go)
    {
        var strScore = edtScore.label.text;
        int score = 0;
        // Non-numeric text is ignored; a number such as "1200" is stored as a string in the
        // max-score record and saved immediately.
        if (int.TryParse(strScore, out score))
        {
            var model = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_Max_Score);
            model.SaveValue = score.ToString();
            model.Save();
        }
    }

    void OnClickEndlessWave(GameObject go)
    {
        var strScore = edtScore.label.text;
        int score = 0;
        if (int.TryParse(strScore, out score))
        {
            // Reuses the same input field, writing the parsed number into the entered-wave record
            // instead.
            var model = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_Enter_Wave);
            model.SaveValue = score.ToString();
            model.Save();
        }
    }

    void OnClickPVPScore(GameObject go)
    {
        var strScore = edtScore.label.text;
    }

    void OnClickExit(GameObject go)
    {
        // Hides the whole top-left root, including the debug toggle button itself; only Show
        // brings it back.
        objTopLeft.SetActive(false);
    }
    #endregion
}
