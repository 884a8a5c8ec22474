/*
 * Runs the matching screen. A coroutine fills the slots one by one with random delays and then
 * invokes MatchingFinish, while Update shows the elapsed time. The return button invokes
 * MatchingInterrupt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMatching : UIBase
{
    public delegate void MatchingDelegate();
    public MatchingDelegate MatchingFinish = null;
    public MatchingDelegate MatchingInterrupt = null;

    GameObject btnReturn = null;
    UIMatchItem[] matchArray;

    UILabel lblTime;
    float useTime;

    void Awake()
    {
        base.Awake();
        btnReturn = transform.Find("Button").gameObject;
        matchArray = transform.Find("Grid").GetComponentsInChildren<UIMatchItem>();
        lblTime = transform.Find("lbl_time").GetComponent<UILabel>();
        lblTime.text = "00:00";
        UIEventListener.Get(btnReturn).onClick = Return;
        useTime = 0;
    }
    public void ClearMatchInfo()
    {
        for (int i = 0; i < matchArray.Length; i++)
        {
            matchArray[i].UpdateItem(string.Empty, string.Empty);
        }
    }

    public void ShowTheMatch(List<PVPMatchData> list)
    {
        StartCoroutine(ShowMatchInfo(list));
    }

    IEnumerator ShowMatchInfo(List<PVPMatchData> list)
    {
        // The list must hold at least one player and no more players than there are slots, or
        // indexing throws.
        matchArray[0].UpdateItem(list[0].NickName, "Lv." + list[0].Level);
        matchArray[0].UpdateIcon("renwu");
        yield return new WaitForSeconds(1.0f);

        for (int i = 1; i < list.Count; i++)
        {
            // The integer overload waits 0, 1 or 2 whole seconds before each further player.
            yield return new WaitForSeconds(Random.Range(0, 3));
            matchArray[i].UpdateItem(list[i].NickName, "Lv." + list[i].Level);
            matchArray[i].UpdateIcon(string.Empty);
        }

        // Hidden once all players are shown, so the match cannot be interrupted during the final
        // second.
        btnReturn.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.0f);

        if (MatchingFinish != null)
            MatchingFinish();
    }

    void Return(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        if (MatchingInterrupt != null)
            MatchingInterrupt();
    }

    void Update()
    {
        useTime += Time.deltaTime;
        // Formats as minutes and seconds; for example, 125.7 seconds shows "02:05".
        lblTime.text = ((int)(useTime / 60)).ToString("00") + ":" + ((int)(useTime) % 60).ToString("00");
    }
}
