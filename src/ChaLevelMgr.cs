/*
 * Lazily created singleton that opens and closes the challenge level panel, holding the loaded
 * UIChaLevel and an isExist flag that blocks a second load until Close or returnUP clears it.
 */
using UnityEngine;

public class ChaLevelMgr
{

    static ChaLevelMgr instance;
    UIChaLevel bullets;
    bool isExist = false;

    public static ChaLevelMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ChaLevelMgr();
            }
            return instance;
        }
    }

    public void LoadUI()
    {
        if (isExist)
            return;
        // Set before the asynchronous load, so a repeat call made while loading is ignored.
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/ChalgMode", OnloadBullets);
    }

    void OnloadBullets(UIBase obj)
    {
        bullets = obj as UIChaLevel;
    }

    public void returnUP()
    {
        if (bullets != null)
        {
            bullets.Close();
            bullets = null;
        }
        isExist = false;
        // Unlike Close, this hands control back by reloading the challenge panel.
        ChalenMgr.Instance.ReturnThisUI();
    }

    public void Close()
    {
        if (bullets != null)
        {
            bullets.Close();
            bullets = null;
        }
        isExist = false;
    }

	void Update () {

    }
}
