/*
 * Shows the PVP honor shop panel from a shop response and the player's data list, using one lazily
 * created shared instance. LoadUI stores both responses and either refreshes an already loaded
 * panel or starts a single asynchronous load. LoadHonorShop fills the panel when that load
 * returns, and Close discards the panel and the instance.
 */
using rallario;
using UnityEngine;

public class HonorShopMgr
{
    private static HonorShopMgr instance;
    private UIHonorShop honor;
    private bool isExist;

    private rallario.CSQueryShopRes PVPShop;
    private CSGetPlayerDataRes honorData;
    public static HonorShopMgr Instance {
        get {
            if (instance == null)
            {
                instance = new HonorShopMgr();
            }

            return instance;
        }
    }

    public void LoadUI(rallario.CSQueryShopRes res, rallario.CSGetPlayerDataRes dataRes)
    {
        PVPShop = res;
        honorData = dataRes;
        if (isExist)
        {
            if (honor == null)
            {
                return;
            }
            honor.gameObject.SetActive(true);
            honor.SetShopItem(PVPShop);
            //补充设置玩家荣誉值
            for(int i=0;i< honorData.data_list.Count; i++)
            {
                if(honorData.data_list[i].DataID==8888)
                {
                    honor.myHonorNum.text = ConstStringTable.GetNumIntern(honorData.data_list[i].DataNum);
                }
            }

            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/HonorShop", LoadHonorShop);
    }

    private void LoadHonorShop(UIBase obj)
    {
        honor = obj as UIHonorShop;
        honor.SetShopItem(PVPShop);

        for (int i = 0; i < honorData.data_list.Count; i++)
        {
            if (honorData.data_list[i].DataID == 8888)
            {
                honor.myHonorNum.text = ConstStringTable.GetNumIntern(honorData.data_list[i].DataNum);
            }
        }
    }

    public void Close()
    {
        if (honor != null)
        {
            honor.Close(0f);
            honor = null;
            // Clearing instance makes the next Instance access start from a fresh manager with
            // isExist false.
            instance = null;
            PVPShop = null;
        }
        isExist = false;
    }
}
