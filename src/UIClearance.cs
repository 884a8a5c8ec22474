/*
 * Result screen for a finished level, holding the success and fail panels and a level-up panel.
 * Show starts a coroutine that waits 1.5 seconds and broadcasts MSG_BATTLE_MUSIC_CONTROL with
 * false. It then gives endless-level gold to the success panel, shows the panel matching the
 * result and, if the hero's level rose, the level-up panel. levelType must be set by the time the
 * delay ends. For a won normal level, MSG_ClEAT_ClEARANCE_BATTLE is broadcast at once, or on the
 * level-up panel's click when that panel is up.
 */
using UnityEngine;
using System.Collections;

public class UIClearance : UIBase
{
    ClearanceSucc clearSucc;
    ClearanceFail clearFail;
    GameObject secret;
    GameObject special;
    public GameObject score;
    public GameObject task;
    public UIUpgrade upgrade;

    UIButton btnNext;

    public LevelType levelType;
    public bool isSuccess;

    public void Show(bool bSucc)
    {
        StartCoroutine(OnShowDlg(bSucc));
    }
    IEnumerator OnShowDlg(bool bSucc)
    {
        isSuccess = bSucc;
        yield return new WaitForSeconds(1.5f);
        Messenger.Broadcast<bool>("MSG_BATTLE_MUSIC_CONTROL", false);
        if (levelType == LevelType.Level_Endless_Type)
        {
            EndlessComp endlessComp = LevelSys.Instance.GetPlayMode().GetComponent<EndlessComp>(ModeComponentType.COMP_ENDLESS);
            // Endless runs pass their collected gold as extra gold, with no extra experience,
            // before the success panel is activated.
            clearSucc.InitData(endlessComp.goldNum, 0);
        }

        clearSucc.Show(bSucc);

        // Repositions the success buttons after the panel becomes active, since its first
        // activation may hide the next-level button.
        transform.Find("success/btns").GetComponent<UIGrid>().Reposition();

        clearFail.Show(!bSucc);
        if (ExpLevelMgr.Instance.heroPreLevel < ExpLevelMgr.Instance.heroLevel)
        {
            upgrade.gameObject.SetActive(true);
            UIEventListener.Get(upgrade.transform.Find("sprBG").gameObject).onClick = Click;
            upgrade.Init((int)ExpLevelMgr.Instance.heroPreLevel, (int)ExpLevelMgr.Instance.heroLevel);
        }
        else if(levelType == LevelType.Level_Normal_Type && isSuccess)
        {
            Messenger.Broadcast<string>("MSG_ClEAT_ClEARANCE_BATTLE", "MSG_ClEAT_ClEARANCE_BATTLE");
        }

        if (isSuccess)
        {
            SuccessProccess();
        }
        else
        {
            FailureProccess();
        }
    }
    /// <summary>
    /// Normal levels send a success push request with the level ID; other level types send nothing.
    /// </summary>
    private void SuccessProccess()
    {
        switch (levelType)
        {
            case LevelType.Level_Normal_Type:
                SdkSys.Instance.RequestPush("successPush", LevelSys.Instance.GetCurLevelID().ToString());
                break;
            case LevelType.Level_Endless_Type:
                break;
            default:
                break;
        }
    }

    private void FailureProccess()
    {
        switch (levelType)
        {
            case LevelType.Level_Normal_Type:
                SdkSys.Instance.RequestPush("failPush", LevelSys.Instance.GetCurLevelID().ToString());
                break;
            case LevelType.Level_Endless_Type:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides the secret and special sections of the success panel.
    /// </summary>
    public void Hide()
    {
        secret.SetActive(false);
        special.SetActive(false);
    }

    /// <summary>
    /// Both panels start hidden, and Show later activates one of them.
    /// </summary>
    private void InitComp()
    {
        clearSucc = UIHelper.SubComponentGet<ClearanceSucc>(transform, "success");

		clearFail = UIHelper.SubComponentGet<ClearanceFail>(transform, "fail");

        secret = transform.Find("success/secret").gameObject;
        special = transform.Find("success/special").gameObject;

        score = transform.Find("success/score").gameObject;
        task = transform.Find("success/task").gameObject;

        btnNext = transform.Find("success/btns/nextlevel").GetComponent<UIButton>();

        upgrade = transform.Find("Upgrade").GetComponent<UIUpgrade>();

        clearSucc.Show(false);
		clearFail.Show(false);
    }

    public void ShowNextBtn()
    {
        btnNext.gameObject.SetActive(true);
    }
    void Awake()
    {
        base.Awake();
        InitComp();
    }

    /// <summary>
    /// Closing the level-up panel sends the broadcast that OnShowDlg held back for a won normal
    /// level.
    /// </summary>
    public void Click(GameObject go)
    {
        upgrade.gameObject.SetActive(false);
        if (levelType == LevelType.Level_Normal_Type && isSuccess)
        {
            Messenger.Broadcast<string>("MSG_ClEAT_ClEARANCE_BATTLE", "MSG_ClEAT_ClEARANCE_BATTLE");
        }
    }
}
