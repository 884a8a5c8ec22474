/*
 * Reward row that lists non-gun rewards: Awake finds the row's template, gun texture and grid, and
 * UpdateReward clones one UINoGunItem per reward.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRewardItem : MonoBehaviour {

    public GameObject rewardPrefab;
    public UITexture txtGun;
    public UIGrid grid;

    void Awake()
    {        
        rewardPrefab = transform.Find("Grid/Reward").gameObject;
        txtGun = transform.Find("txtGun").GetComponent<UITexture>();
        grid = transform.Find("Grid").GetComponent<UIGrid>();
        // Lets Reposition skip the template once UpdateReward deactivates it.
        grid.hideInactive = true;
    }
    /// <summary>
    /// 更新数据
    /// </summary>
    /// <param name="rewards"></param>
    public void UpdateReward(List<GoodsFactory.GoodsStandard> rewards)
    {
        int endNum = rewards.Count;
        for (int i = 0; i < endNum; i++)
        {
            if (rewards[i].GoodsType == GoodsFactory.Types.TFire_Gun)
            {
                // If any reward is a gun, the row is left as it is: no entries are added and
                // txtGun is not hidden.
                return;
            }
        }
        for (int i = 0; i < endNum; i++)
        {
            UINoGunItem item = NGUITools.AddChild(grid.gameObject, rewardPrefab).GetComponent<UINoGunItem>();
            item.gameObject.SetActive(true);
            item.UpdateItem(rewards[i]);
        }
        txtGun.gameObject.SetActive(false);
        // An empty list still reaches this point, which hides the gun texture and the template and
        // leaves the grid empty.
        rewardPrefab.SetActive(false);
        grid.Reposition();
    }
}
