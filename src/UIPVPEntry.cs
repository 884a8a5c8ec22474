/*
 * PVP entry screen. Clicking the mode button plays a sound, loads the rank UI through PVPRankMgr
 * and closes the entry through PVPEntryMgr. Start fills the top bar with currency values and its
 * return action.
 */
using UnityEngine;

public class UIPVPEntry : UIBase 
{
    private UIButton btnMode1;
    public UITop uitop;

    private void InitComp()
    {
        // The component is looked up by path and by its type name as a string, then cast to
        // UIButton.
        btnMode1 = (UIButton)UIHelper.SubComponentGet(transform, "view/container/modeKind1", typeof(UIButton).ToString());
        UIHelper.AddClickCallbackSelf(btnMode1.gameObject.transform, OnClickGo);
    }

    private void OnClickGo(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        PVPRankMgr.Instance.LoadUI(null);
        PVPEntryMgr.Instance.CloseSelf();
    }

    override protected void Awake()
    {
        base.Awake();
        InitComp();
    }

    // use this for initialization
    override protected void Start () 
    {
        base.Start();

        uitop.RefreshGold(CurrencyMgr.Instance.Gold);
        uitop.RefreshDiamond(CurrencyMgr.Instance.Diamond);
        uitop.SetReturn(Return);
    }

    void Return()
    {
        PVPEntryMgr.Instance.Close();
    }
}
