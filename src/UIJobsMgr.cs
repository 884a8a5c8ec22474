/*
 * Controls the task window through a lazily created singleton. LoadUI requests the prefab once;
 * when it arrives, OnLoadUIJobs keeps the view, runs the caller's callback, builds the UI,
 * subscribes to events and broadcasts a load message. The main and daily tabs share one pooling
 * scheme: rows are created as needed, surplus rows are hidden rather than destroyed, and every
 * visible row is refreshed and rewired. CloseSelf unsubscribes, closes the view and clears the
 * guard so the window can load again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIJobsMgr
{
    private static UIJobsMgr instance;
    public static UIJobsMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIJobsMgr();                    
            }
            return instance;
        }
    }

    public UIJobs jobs;
    /// <summary>
    /// 1 for the main tab, 2 for the daily tab; used to choose which tab OnGetReward redraws.
    /// </summary>
    private int curType = 1;

    /// <summary>
    /// Blocks repeated loads while the window exists; only CloseSelf clears it.
    /// </summary>
    bool isExist = false;

    System.Action OnLoadFinish;

    List<UIJobsItem> mainListItemList;
    List<UIJobsItem> dayListItemList;
    public void LoadUI(System.Action finish)
    {
        // The callback is stored even when the window already exists, but it only runs after a
        // fresh load completes.
        OnLoadFinish = finish;
        if (isExist)
            return;
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Jobs",OnLoadUIJobs);
    }

    public void CloseSelf()
    {
        // Must run before jobs is cleared, because RemoveEvent reads the view's buttons.
        RemoveEvent();
        if (jobs != null)
        {
            jobs.Close();
            jobs = null;
        }
        isExist = false;
    }

    void OnLoadUIJobs(UIBase obj)
    {
        jobs = obj as UIJobs;
        if (OnLoadFinish != null)
        {
            // Runs before InitUI, so the task lists are not yet built when the callback fires.
            OnLoadFinish();
        }
        InitUI();
		Messenger.Broadcast<string>("MSG_LOAD_TASK_FINISH", "MSG_LOAD_TASK_FINISH");
    }

    public void InitUI()
    {
        jobs.top.RefreshGold(CurrencyMgr.Instance.Gold);
        jobs.top.RefreshDiamond(CurrencyMgr.Instance.Diamond);
        jobs.top.SetReturn(ReturnMain);
        jobs.btnMain.GetComponent<UIToggle>().Set(true);

        // New pools for each new view, since rows from a previous view belonged to a closed
        // window.
        mainListItemList = new List<UIJobsItem>();
        dayListItemList = new List<UIJobsItem>();
        ShowMainTask(jobs.btnMain);

        AddEvent();
    }

    void ReturnMain()
    {
        CloseSelf();
        UIRewardMgr.Instance.Close();
		HallSys.Instance.ShowMainUI (true);
    }

    void AddEvent()
    {
        UIEventListener.Get(jobs.btnMain).onClick += ShowMainTask;
        UIEventListener.Get(jobs.btnDay).onClick += ShowDayTask;
        Messenger.AddListener("MSG_UP_TASK_UI",UpDataUI);
        TaskMgr.Instance.AddTimeResListener();
    }

    void RemoveEvent()
    {
        UIEventListener.Get(jobs.btnMain).onClick -= ShowMainTask;
        UIEventListener.Get(jobs.btnDay).onClick -= ShowDayTask;
        Messenger.RemoveListener("MSG_UP_TASK_UI",UpDataUI);
        TaskMgr.Instance.RemoveTimeResListener();
    }


    void ShowMainTask(GameObject go) 
    {
        curType = 1;

        Dictionary<int, TaskEntry> mainTaskDatas = TaskMgr.Instance.GetMainShowTaskList();
        Dictionary<int, TaskEntry>.Enumerator mainDataEnum = mainTaskDatas.GetEnumerator();
        List<TaskEntry> mainEntrys = new List<TaskEntry>();
        // Copies entries in the dictionary's enumeration order, which decides the row order.
        while (mainDataEnum.MoveNext())
        {
            mainEntrys.Add(mainDataEnum.Current.Value);
        }

        // Example: 3 pooled rows and 5 tasks creates Main3 and Main4; 5 pooled rows and 3 tasks
        // hides rows 3 and 4.
        if (mainListItemList.Count < mainTaskDatas.Count)
        {
            for (int i = mainListItemList.Count; i < mainTaskDatas.Count; i++)
            {
                UIJobsItem item = jobs.CreateMainJosItem();
                item.gameObject.name = "Main" + i;
                mainListItemList.Add(item);
            }
        }
        else
        {
            for (int i = mainTaskDatas.Count; i < mainListItemList.Count; i++)
            {
                mainListItemList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < mainEntrys.Count; i++)
        {
            mainListItemList[i].gameObject.SetActive(true);
            mainListItemList[i].RefresUI(mainEntrys[i]);
            // Plain assignment rather than +=, so repeated refreshes never stack callbacks.
            mainListItemList[i].GetRewardCall = OnGetReward;
            mainListItemList[i].doTaskCall = OnDoTask;

        }

        jobs.active.SetActive(false);
        jobs.dayObject.SetActive(false);
        jobs.mainObject.SetActive(true);
        // The row template stays hidden so it never appears as a task.
        jobs.jobsItemPrefab.gameObject.SetActive(false);
        // Repositioned after activation changes so hidden rows leave no gaps.
        jobs.mainGrid.Reposition();
    }

    void ShowDayTask(GameObject go) 
    {
        curType = 2;

        Dictionary<int, TaskEntry> dailyTaskDatas = TaskMgr.Instance.GetDailyShowTaskList();
        Dictionary<int, TaskEntry>.Enumerator dailyDataEnum = dailyTaskDatas.GetEnumerator();
        List<TaskEntry> dailyEntrys = new List<TaskEntry>();
        while (dailyDataEnum.MoveNext())
        {
            dailyEntrys.Add(dailyDataEnum.Current.Value);
        }

        if (dayListItemList.Count < dailyTaskDatas.Count)
        {
            for (int i = dayListItemList.Count; i < dailyTaskDatas.Count; i++)
            {
                UIJobsItem item = jobs.CreateDailyJosItem();
                item.gameObject.name = "Day" + i;
                dayListItemList.Add(item);
            }
        }
        else
        {
            for (int i = dailyTaskDatas.Count; i < dayListItemList.Count; i++)
            {
                dayListItemList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < dailyEntrys.Count; i++)
        {
            dayListItemList[i].gameObject.SetActive(true);
            dayListItemList[i].RefresUI(dailyEntrys[i]);
            dayListItemList[i].GetRewardCall = OnGetReward;
            dayListItemList[i].doTaskCall = OnDoTask;
        }
        ShowActive();

        jobs.active.SetActive(true);
        jobs.dayObject.SetActive(true);
        jobs.mainObject.SetActive(false);
        jobs.jobsItemPrefab.gameObject.SetActive(false);
        jobs.dayGrid.Reposition();
    }

    void OnGetReward(TaskEntry entry)
    {
        SoundMgr.Instance.PlayClip("Click");
        TaskMgr.Instance.GetTaskReawad(entry);
        Messenger.Broadcast("MSG_DATA_UPDATE");
        // After a claim, redraws whichever tab was shown last so the row's new state appears.
        if (curType == 1)
        {
            ShowMainTask(null);
        }
        else
        {
            ShowDayTask(null);
        }
    }

    void OnDoTask(TaskEntry entry)
    {
        TaskMgr.Instance.DoTask(entry);
    }

    void ShowActive()
    {
        int active = TaskMgr.Instance.GetActive();
        // Clamped so the slider stays in range: 130 becomes 100, giving 1.0, while 45 gives 0.45.
        if (active > 100)
        {
            active = 100;
        }
        jobs.slide.value = float.Parse(active.ToString()) / 100.0f;
    }

    public void UpDataUI()
    {
        if (jobs != null)
        {
            // Picks the tab from the toggle state rather than curType.
            if (jobs.btnMain.GetComponent<UIToggle>().value)
            {
                ShowMainTask(jobs.btnMain);
            }
            else
            {
                ShowDayTask(jobs.btnDay);
            }
        }
    }

}
