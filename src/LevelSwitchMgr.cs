/*
 * Keeps a level's switches keyed by id and reachable through the static Instance, which the last
 * constructed manager sets. Switches are added first. SetNotifySwitch then resolves each notifyId
 * to its registered target, and Initilize applies each switch's starting state. Every target must
 * be registered before links are resolved.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSwitchMgr
{
    public static LevelSwitchMgr Instance { get; private set; }

    public Dictionary<int, BaseSwitch> switchsDict;

    public LevelSwitchMgr()
    {
        Instance = this;
        switchsDict = new Dictionary<int, BaseSwitch>();
    }
    public void Dispose()
    {
        Instance = null;
        switchsDict.Clear();       
    }

    /// <summary>
    /// 添加开关
    /// </summary>
    /// <param name="id">唯一ID</param>
    /// <param name="bSwitch">开关</param>
    public void AddLevelSwitch(int id, BaseSwitch bSwitch)
    {
        // Dictionary.Add throws if the id is already registered.
        switchsDict.Add(id, bSwitch);
    }

    /// <summary>
    /// 获取开关
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public BaseSwitch GetLevelSwitchByID(int id)
    {
        BaseSwitch bSwitch = null;
        // TryGetValue leaves bSwitch null when the id is absent, so callers receive null rather
        // than an exception.
        switchsDict.TryGetValue(id, out bSwitch);
        return bSwitch;
    }

    /// <summary>
    /// 设置通知开关
    /// </summary>
    public void SetNotifySwitch()
    {
        Dictionary<int, BaseSwitch>.Enumerator enumerator = switchsDict.GetEnumerator();

        BaseSwitch notifySwitch = null;
        while (enumerator.MoveNext())
        {
            // When the target id is zero or not registered, that switch's NotifySwitch is left
            // unchanged.
            if (enumerator.Current.Value.Attr.notifyId != 0)
            {
                notifySwitch = GetLevelSwitchByID(enumerator.Current.Value.Attr.notifyId);
                if (notifySwitch != null)
                {
                    enumerator.Current.Value.SetNotifySwitch(notifySwitch);
                }
            }
        }
    }

    public void Initilize()
    {
        Dictionary<int, BaseSwitch>.Enumerator enumerator = switchsDict.GetEnumerator();

        while (enumerator.MoveNext())
        {
            // Each switch shows or hides its own GameObject here according to its configured
            // active flag.
            enumerator.Current.Value.Initilize();
        }
    }
}
