/*
 * Challenge mode panel whose single mode button loads a fixed scene, while its return button goes
 * through ChalenMgr.CloseChalen, which also restores the main hall UI.
 */
using UnityEngine;

public class UIChalen : UIBase
{
    UIButton btnMode1;
    public UITop uitop;

    void InitComp()
    {
        btnMode1 = (UIButton)UIHelper.SubComponentGet(transform, "view/container/modeKind1", typeof(UIButton).ToString());
        UIHelper.AddClickCallbackSelf(btnMode1.gameObject.transform, OnClickGo);
    }

    void OnClickGo(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        LevelSys.Instance.GotoScene(150102);
        // Close rather than CloseChalen, so the hall UI is not shown again when entering the
        // scene.
        ChalenMgr.Instance.Close();
    }

    void Awake()
    {
        base.Awake();
        InitComp();
    }

    void Start()
    {
        base.Start();
        uitop.RefreshGold((float)CurrencyMgr.Instance.Gold);
        uitop.RefreshDiamond((float)CurrencyMgr.Instance.Diamond);
        uitop.SetReturn(ChalenMgr.Instance.CloseChalen);
    }
}
