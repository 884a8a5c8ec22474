/*
 * A lazily created singleton that loads the settings prefab and keeps the loaded UISetting so it
 * can later close it. Close drops both the panel and the singleton, so the next call to Instance
 * makes a new manager.
 */
using UnityEngine;

public class UISettingMgr
{

    static UISettingMgr instance;

    private UISetting uisetting;

    public static UISettingMgr Instance
    {
        get
        {
            if (instance == null)
                instance = new UISettingMgr();
            return instance;
        }
    }

    public void LoadUI()
    {
        UIManager.Instance.LoadUI("UI/Prefab/Setting", OnloadSetting);
    }

    public void Close()
    {
        if (uisetting != null)
        {
            uisetting.Close(20f);
            uisetting = null;
			// Clearing the singleton means the next Instance call builds a fresh manager with no
			// panel reference.
			instance = null;
        }
    }

    private void OnloadSetting(UIBase obj)
    {
        uisetting = obj as UISetting;

        // In endless mode the mission rows are hidden and the sensitivity block is moved to a
        // fixed local position.
        if (LevelSys.Instance.GetLevelType() == LevelType.Level_Endless_Type)
        {
            uisetting.task.SetActive(false);
            uisetting.slider.localPosition = new Vector3(155, 40, 0);
        }

        var panel = uisetting.GetComponent<UIPanel>();
        panel.depth = 1001;   // 大于生命值
    }

}
