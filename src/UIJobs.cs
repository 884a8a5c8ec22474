/*
 * Builds a jobs panel with two scrollable lists, main and daily, that share one item template.
 * Awake looks up each child by a fixed path under this transform, so renaming or moving those
 * children in the prefab makes the lookups fail. The two Create methods clone the template into
 * the matching grid and return its UIJobsItem for the caller to fill.
 */
using UnityEngine;

public class UIJobs : UIBase
{
    public UITop top;
    public GameObject btnMain;
    public GameObject btnDay;
    public GameObject jobsItemPrefab;
    public UIGrid mainGrid;
    public UIGrid dayGrid;
    public GameObject mainObject;
    public GameObject dayObject;
    public UISlider slide;

    public GameObject active;

    void Awake()
    {
        base.Awake();

        top = transform.Find("Top").GetComponent<UITop>();
        btnMain = transform.Find("LeftBtns/btnMain").gameObject;
        btnDay = transform.Find("LeftBtns/btnDay").gameObject;
        // The template sits inside the main grid itself. Each clone is switched on in the Create
        // methods, so it shows whatever the template's own active state is.
        jobsItemPrefab = transform.Find("RightContent/JobsScrollMain/Grid/JobsItem").gameObject;
        active = transform.Find("RightContent/Inactive").gameObject;
        mainGrid = transform.Find("RightContent/JobsScrollMain/Grid").GetComponent<UIGrid>();
        dayGrid = transform.Find("RightContent/JobsScrollDaily/Grid").GetComponent<UIGrid>();
        mainObject = transform.Find("RightContent/JobsScrollMain").gameObject;
        dayObject = transform.Find("RightContent/JobsScrollDaily").gameObject;
        slide = transform.Find("RightContent/Inactive/slider").GetComponent<UISlider>();
    }

    public UIJobsItem CreateMainJosItem()
    {
        GameObject go = NGUITools.AddChild(mainGrid.gameObject, jobsItemPrefab);
        go.SetActive(true);
        UIJobsItem item = go.GetComponent<UIJobsItem>();
        return item;
    }

    public UIJobsItem CreateDailyJosItem()
    {
        GameObject go = NGUITools.AddChild(dayGrid.gameObject, jobsItemPrefab);
        go.SetActive(true);
        UIJobsItem item = go.GetComponent<UIJobsItem>();
        return item;
    }
}
