/*
 * Maps each eLevelPlayMode to a factory that creates a fresh ModeBase subclass. The singleton is
 * built on first access through Ins, which registers all five factories at that point.
 * CreatePlayMode looks up the mode type and returns a new mode, or null for an unregistered type.
 * The returned mode still needs Initialize to register its components.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
///  关卡玩法管理类
/// </summary>
public class PlayModeFactory
{
    private static PlayModeFactory m_Ins;
    public static PlayModeFactory Ins
    {
        get
        {
            // Created lazily and filled only once, on first access.
            if (m_Ins == null)
            {
                m_Ins = new PlayModeFactory();
                m_Ins.RegisterFactory();
            }
            return m_Ins;
        }
    }

    Dictionary<eLevelPlayMode, PlayModeFactoryBase> ms_dictFactory = new Dictionary<eLevelPlayMode, PlayModeFactoryBase>();

    /// <summary>
    /// 通过类型创建不同玩法
    /// </summary>
    /// <param name="eType"></param>
    /// <returns></returns>
    public ModeBase CreatePlayMode(eLevelPlayMode eType)
    {
        if (ms_dictFactory.ContainsKey(eType))
        {
            // Each call creates a new mode instance; instances are not reused.
            return ms_dictFactory[eType].CreatePlayMode();
        }
        return null;
    }

    void RegisterFactory()
    {
        AddFactory(eLevelPlayMode.pvp_mode, new PlayModePVPFactory());
        AddFactory(eLevelPlayMode.normal_mode, new PlayModeNormalFactory());
        AddFactory(eLevelPlayMode.endless_mode, new PlayModeEndlessFactory());
        AddFactory(eLevelPlayMode.convoy_mode, new PlayModeConvoyFactory());
        AddFactory(eLevelPlayMode.prologue_mode, new PlayModePrologueFactory());
    }

    void AddFactory(eLevelPlayMode eType, PlayModeFactoryBase pmfb)
    {
        // A duplicate type is logged, but the new factory still replaces the old one.
        if (ms_dictFactory.ContainsKey(eType))
        {
            //具体的玩法重复添加了
            Debugger.LogError("eLevelPlayMode Repeat" + eType.ToString());
        }

        ms_dictFactory[eType] = pmfb;
    }
}

public abstract class PlayModeFactoryBase
{
    public abstract ModeBase CreatePlayMode();
}

public class PlayModeNormalFactory : PlayModeFactoryBase
{
    public override ModeBase CreatePlayMode()
    {
        return new PlayModeNormal();
    }
}

public class PlayModeEndlessFactory : PlayModeFactoryBase
{
    public override ModeBase CreatePlayMode()
    {
        return new PlayModeEndless();
    }
}

public class PlayModeConvoyFactory : PlayModeFactoryBase
{
    public override ModeBase CreatePlayMode()
    {
        return new PlayModeConvoy();
    }
}

public class PlayModePVPFactory : PlayModeFactoryBase
{
    public override ModeBase CreatePlayMode()
    {
        return new PlayModePVP();
    }
}

public class PlayModePrologueFactory : PlayModeFactoryBase
{
    public override ModeBase CreatePlayMode()
    {
        return new PlayModePrologue();
    }
}
