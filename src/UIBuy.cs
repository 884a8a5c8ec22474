/*
 * A yes/no purchase dialog: Awake finds the yes, no and close buttons under Container and wires
 * their clicks. Yes runs the callback passed to setYes, while no and close both ask BuyMgr to
 * close the dialog.
 */
using UnityEngine;


public class UIBuy : UIBase
{
	private UIButton btnYES;
    private UIButton btnNO;
    private UIButton btnClose;

    System.Action yesAction;

    void Awake()
	{
		base.Awake();
        this.InitComp();
	}

	//组件
    void InitComp()
    {
        btnYES = UIHelper.SubComponentGet<UIButton>(this.transform, "Container/btn_yes");
        btnNO = UIHelper.SubComponentGet<UIButton>(this.transform, "Container/btn_no");
        btnClose = UIHelper.SubComponentGet<UIButton>(this.transform, "Container/btn_close");

        UIHelper.AddClickCallbackSelf(btnYES.transform, OnClickYes);
        UIHelper.AddClickCallbackSelf(btnNO.transform, OnClickReturn);
        UIHelper.AddClickCallbackSelf(btnClose.transform, OnClickReturn);
    }


    public void setYes(System.Action callback)
    {
        this.yesAction = callback;
    }

    void OnClickYes(GameObject go)
    {
        // yesAction starts null, so setYes has to be called before the yes button is clicked.
        yesAction();
    }

    void OnClickReturn(GameObject go)
    {
        BuyMgr.Instance.Close();
    }

    void Update()
    {
    }
}
