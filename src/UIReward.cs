/*
 * Reward popup built from the state held in UIRewardMgr: Awake finds its children and calls
 * ShowItems, which fills the entries at once or first plays a box animation for 2.5 seconds. Sign
 * rewards fill the prefab's own item, while UIRewardMgr adds level rewards through CreateItem,
 * either directly or through animCallback. Clicking the background closes the popup through the
 * manager.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class UIReward : UIBase
{
    private GameObject closeUI;
    public UIGrid grid;
    UITexture item;
    GameObject box;
    public UITexture txtWaitGet, txtGet, txtGot; ////待领取/领取/已领取
    public UILabel lblDes;
    public Action animCallback;

    void Awake()
    {
        base.Awake();
        InitComp();
    }
    void InitComp()
    {
        box = transform.Find("box").gameObject;
        closeUI = transform.Find("bg").gameObject;
        UIEventListener.Get(closeUI).onClick = this.CloseThis;
        grid = transform.Find("Grid").GetComponent<UIGrid>();
        item = transform.Find("Grid/item").GetComponent<UITexture>();
        txtWaitGet = transform.Find("txtWaitGet").GetComponent<UITexture>();
        txtGot = transform.Find("txtGot").GetComponent<UITexture>();
        txtGet = transform.Find("txtGet").GetComponent<UITexture>();
        lblDes = transform.Find("lblDes").GetComponent<UILabel>();
        ShowItems();
    }

    private void CloseThis(GameObject go)
    {
        UIRewardMgr.Instance.Close();
    }
    public void ShowItems()
    {
        //创建标题物品
        if (UIRewardMgr.Instance.needAnim)
        {
            box.SetActive(true);
            Client.StartMonoCoroutine(WaitAnimEnd());
        }
        else
        {
            CreateItems();
        }
    }

    System.Collections.IEnumerator WaitAnimEnd()
    {
        yield return new WaitForSeconds(2.5f);
        // Stops if the popup was destroyed or hidden during the wait; Unity's overloaded == makes
        // this == null true for a destroyed component.
        if (this == null || !gameObject.activeSelf)
            yield break;
        // Read only after the wait, so a callback assigned by the loader after Awake still runs.
        if (animCallback != null)
            animCallback();
        box.SetActive(false);
        CreateItems();        
    }
    void CreateItems()
    {
        // Level rewards add nothing here; UIRewardMgr clones their entries through CreateItem.
        if (UIRewardMgr.Instance.curType == UIRewardMgr.AwardType.Sign)
        {
            item.gameObject.SetActive(true);
            UIHelper.SetTexture(item.transform.Find("icon").GetComponent<UITexture>(), UIRewardMgr.Instance.awardItems.rewardPic, true);
            item.transform.Find("content").GetComponent<UILabel>().text = UIRewardMgr.Instance.awardItems.text;
        }   
    }

    public GameObject CreateItem()
    {
        // Clones the template item under the grid and activates the copy.
        GameObject obj = NGUITools.AddChild(grid.gameObject, item.gameObject);
        obj.gameObject.SetActive(true);
        return obj;
    }
}
