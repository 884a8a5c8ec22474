/*
 * Lazily created singleton that opens the settings panel at most once until closed, bracketing its
 * lifetime with guide calls: FinishInstruction when the panel loads and DoInstruction after it
 * closes.
 */
using UnityEngine;

public class MainSettingMgr
{
    static MainSettingMgr instance;
    UIMainSetting setting;
    bool isExist = false;

    public static MainSettingMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MainSettingMgr();
            }
            return instance;
        }
    }

    public void LoadUI()
    {
        if (isExist)
            return;
        // Set before the asynchronous load, so repeated calls during loading are ignored.
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/SettingPanel", OnloadSetting);
    }

    public void Close()
    {
        if (setting != null)
        {
            setting.Close();
            setting = null;
        }
        isExist = false;
        GuideMgr.Instance.DoInstruction();
    }

    void OnloadSetting(UIBase obj)
    {
        setting = obj as UIMainSetting;
        GuideMgr.Instance.FinishInstruction();
    }
}
