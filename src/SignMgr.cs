/*
 * Keeps a seven-day sign-in count in local storage and opens or closes the sign-in panel. The
 * first Instance access builds the manager and runs Init, which loads the stored count into
 * dayIndex and sets isShow while it is below 7. AddDay raises the count and saves it.
 */
using UnityEngine;
using System;

public class SignMgr
{
	private static SignMgr instance;
	public UISign sign;
    bool isExist;
    public bool isShow { get; set; }
    public int dayIndex;

    private StorageModel LocalSignDay;  //本地存储的签到数据
    protected static DateTime today;  //服务端下发的

	public static SignMgr Instance
	{
		get{
			if(instance == null)
			{
				instance = new SignMgr();
                instance.Init();
			}
			return instance;
		}
	}

	public void Close()
	{
		if(null != sign)
		{
			sign.Close(20);
			sign = null;
			// The singleton is cleared only when a panel existed, so the next Instance access
			// reloads the stored count.
			instance = null;
		}
        isExist = false;
        //签到Ui关闭，继续新手指导
        GuideMgr.Instance.DoInstruction();
	}

	public void LoadUI()
	{
		if(isExist)
			return;
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/SignIn", loadSign);
        //强制新手完成引导
        GuideMgr.Instance.FinishInstruction();
	}

    private void loadSign(UIBase obj)
    {
        sign = (obj) as UISign;
    }

    /// <summary>
    /// 登录检测判断是否还能签到
    /// </summary>
    public void Init()
    {
        isShow = OverDay();
    }
    /// <summary>
    /// 签到完成
    /// </summary>
    public void AddDay()
    {
        dayIndex++;
        //本地存储
        LocalSignDay.SaveValue = dayIndex.ToString();
        LocalSignDay.Save();
    }
    /// <summary>
    /// 七天未签到完成则可以签到
    /// </summary>
    /// <returns></returns>
    private bool OverDay()
    {
        //从本地获取签到天数
        LocalSignDay = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_SignDay);
        // An empty stored value counts as 0; a stored "7" gives 7, so OverDay returns false.
        dayIndex = !string.IsNullOrEmpty(LocalSignDay.SaveValue) ? int.Parse(LocalSignDay.SaveValue) : 0;
        if (dayIndex >= 7) return false;    //七天都签到完成
        return true;
    }

    public void SetToday(DateTime d)
    {
        today = d;
        // With no panel open, only the static date changes.
        if (sign != null) sign.ShowToday();
    }

    public DateTime GetToday()
    {
        return today;
    }

}
