/*
 * Holds two process-wide debug flags behind a lazily created singleton. The setters store whatever
 * they are given, but the getters report true only in a Unity development build, so release builds
 * ignore the flags.
 */
using UnityEngine;

//外挂管理工具
public class GM
{
    private static GM inst = null;
    public static GM Instance
    {
        get
        {
            if (inst == null)
            {
                inst = new GM();
            }
            return inst;
        }
    }

    private bool bUnlockAllLevel = false;
    private bool bUnlockAllMode = false;

    public void SetUnlockAllLevel(bool bUnlock)
    {
        bUnlockAllLevel = bUnlock;
    }
    public bool IsUnlockAllLevel()
    {
        return Debug.isDebugBuild && bUnlockAllLevel;
    }

    public void SetUnlockAllMode(bool bUnlock)
    {
        bUnlockAllMode = bUnlock;
    }
    public bool IsUnlockAllMode()
    {
        return Debug.isDebugBuild && bUnlockAllMode;
    }
}
