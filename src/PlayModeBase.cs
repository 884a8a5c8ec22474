/*
 * ModeBase keeps an ordered list of ModeCompBase components, which subclasses fill in
 * RegisterComponents when Initialize runs. AddComponent initializes each component as soon as it
 * is added, and UpdateComponents ticks them in insertion order. Removal uninitializes them in
 * reverse order. ModeCompBase supplies empty lifecycle hooks and a type tag that subclasses set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 模式
/// </summary>
public class ModeBase
{
    /// <summary>
    /// 关卡玩法列表
    /// </summary>
    private List<ModeCompBase> m_components = new List<ModeCompBase>();

    public ModeBase()
    {

    }

    public virtual void Initialize()
    {
        RegisterComponents();
    }

    public virtual void UnInitialize()
    {
        RemoveAllComponents();
    }

    public virtual void RegisterComponents()
    {

    }

    public ModeCompBase AddComponent(ModeCompBase baseComp)
    {
        m_components.Add(baseComp);
        // Initialize runs on add, so a component's Initialize sees every earlier-added component
        // already initialized.
        baseComp.Initialize();
        return baseComp;
    }

    /// <summary>
    /// 销毁一个关卡玩法组件
    /// </summary>
    /// <param name="compType"></param>
    public void RemoveComponent(ModeComponentType compType)
    {
        // Runs backwards so removal does not skip entries, and removes every component of that
        // type, not just the first.
        for (int i = m_components.Count - 1; i >= 0; i--)
        {
            if (m_components[i].GetComponentType() == compType)
            {
                m_components[i].Uninitialize();
                m_components.Remove(m_components[i]);
            }
        }
    }

    public void UpdateComponents()
    {
        for (int i = 0; i < m_components.Count; i++)
        {
            m_components[i].Update();
        }
    }

    /// <summary>
    /// 获取关卡组件
    /// </summary>
    /// <param name="compType"></param>
    /// <returns></returns>
    public ModeCompBase GetComponent(ModeComponentType compType)
    {
        // Returns the first component whose type matches, or null when none does.
        ModeCompBase plComp = null;
        for (int i = 0; i < m_components.Count; i++)
        {
            if (compType == m_components[i].GetComponentType())
            {
                plComp = m_components[i];
                break;
            }
        }
        return plComp;
    }

    public T GetComponent<T>(ModeComponentType compType) where T : ModeCompBase
    {
        T plComp = null;
        for (int i = 0; i < m_components.Count; i++)
        {
            if (compType == m_components[i].GetComponentType())
            {
                // The cast throws InvalidCastException if the matched component is not a T.
                plComp = (T)m_components[i];
                break;
            }
        }
        return plComp;
    }

    /// <summary>
    /// 清楚关卡组件
    /// </summary>
    public void RemoveAllComponents()
    {
        // Components are uninitialized in reverse order of addition; null entries are skipped and
        // the list is then emptied.
        for (int i = m_components.Count - 1; i >= 0; i--)
        {
            if (m_components[i] != null)
            {
                m_components[i].Uninitialize();
            }
        }
        m_components.Clear();
    }
}

/// <summary>
/// 游戏玩法组件基类
/// </summary>
public class ModeCompBase
{
    /// <summary>
    /// Holds the enum's default value until a subclass sets it (PVPBattleComp does so in
    /// Initialize), so type lookups match only after that point.
    /// </summary>
    protected ModeComponentType m_type;

    public ModeCompBase()
    {
    }

    public virtual void Initialize()
    {

    }

    public virtual void Update()
    {
    }

    public virtual void Uninitialize()
    {

    }

    public ModeComponentType GetComponentType()
    {
        return m_type;
    }
}
