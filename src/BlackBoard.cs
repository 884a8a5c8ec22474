/*
 * Shared store that AI trees use to pass data to each other. It keeps three separate maps: long
 * values under EnumBlackBoard keys, objects under string keys, and enumerables under string keys.
 * SendMessage translates known message IDs into SetData writes. Each map has its own clear method,
 * and none of them touches the other two.
 */
using UnityEngine;
using System.Collections.Generic;

/********************************************************
 * 名称：黑板类
 * 功能：用于不同的AI树的数据传递。
 * ******************************************************/

public class BlackBoard
{
    /// <summary>
    /// 完全未区分数据意义的数据
    /// </summary>
    Dictionary<EnumBlackBoard, long> m_data = new Dictionary<EnumBlackBoard, long>();

    /// <summary>
    /// for动态参数命名
    /// </summary>
    Dictionary<string, object> m_values = new Dictionary<string, object>();
    /// <summary>
    /// String-keyed sequences kept apart from m_values. ClearEnumerable empties this map, and Clear
    /// does not.
    /// </summary>
    Dictionary<string, System.Collections.IEnumerable> m_enumerableDic = new Dictionary<string, System.Collections.IEnumerable>();

    public BlackBoard()
    {
    }

    /********************************************************
     * 函数名：SendMessage
     * 功能：接收AI树发送的数据
     * 参数：messageID为数据类型；param为数据
     * 返回值：是否添加数据成功
     * ******************************************************/
    public bool SendMessage(uint messageID, object param)
    {
        // Each recognised ID writes one EnumBlackBoard slot. The unboxing casts below need param
        // to box exactly the named type, otherwise they throw InvalidCastException.
        if (messageID == (uint)EnumNodeBBValueType.ActorId)
        {
            // param must box a ulong. Casting it to long keeps the bits, so values above
            // long.MaxValue are stored as negative numbers.
            ulong actorId = (ulong)param;
            this.SetData(EnumBlackBoard.eTriggerActor, (long)actorId);
            return true;
        }
        else if (messageID == (uint)EnumNodeBBValueType.BatchEnemyGuardId)
        {
            // Here param must box a long. A boxed int or ulong throws at this cast.
            this.SetData(EnumBlackBoard.eBatchEnemyGuard, (long)param);
            return true;
        }
        else if (messageID == 2)
        {
            this.SetData(EnumBlackBoard.eAIHurtCotrol, (long)param);
            return true;
        }
        // An unrecognised ID changes nothing, and the caller learns that only from the false
        // result.
        return false;
    }

    public void SetData(EnumBlackBoard e, long val)
    {
        // Only keys strictly between eUnknow and eMax are stored. Others are dropped silently, so
        // a later GetData for them returns the default.
        if (EnumBlackBoard.eUnknow < e && e < EnumBlackBoard.eMax)
        {
            m_data[e] = val;
        }
    }

    /// <summary>
    /// A missing key returns def. With the default def of 0, a stored 0 and an absent key look the
    /// same.
    /// </summary>
    public long GetData(EnumBlackBoard e, long def = 0)
    {
        if (m_data.ContainsKey(e))
        {
            return m_data[e];
        }
        return def;
    }

    /// <summary>
    /// Clears only the enum-keyed values. m_values and m_enumerableDic keep their contents.
    /// </summary>
    public void ClearData()
    {
        m_data.Clear();
    }

    #region value

    /********************************************************
     * 函数名：SetValue
     * 功能：接收AI树发送的数据
     * 参数：keyId为数据类型；value为数据
     * ******************************************************/
    public void SetValue(string keyID ,object value)
    {
        if (!m_values.ContainsKey(keyID))
        {
            m_values.Add(keyID, value);
        }
        else
        {
            m_values[keyID] = value;
        }
    }
    /// <summary>
    /// Returns null both for a missing key and for a key stored with a null value.
    /// </summary>
    public object GetValue(string keyID)
    {
        if (m_values.ContainsKey(keyID))
        {
            return m_values[keyID];
        }
        return null;
    }
    public void Remove(string keyID)
    {
        if(m_values.ContainsKey(keyID))
        {
            m_values.Remove(keyID);
        }
    }
    /// <summary>
    /// Clears only the string-keyed objects. The enum data and the enumerables stay.
    /// </summary>
    public void Clear()
    {
        m_values.Clear();
    }

    #endregion

    #region Enum
    /// <summary>
    /// Adds the sequence or replaces the existing one under the same key. The sequence is kept by
    /// reference and is not enumerated here.
    /// </summary>
    public void SetEnumerable(string keyID, System.Collections.IEnumerable enumerable)
    {
        if (!m_enumerableDic.ContainsKey(keyID))
        {
            m_enumerableDic.Add(keyID, enumerable);
        }
        else
        {
            m_enumerableDic[keyID] = enumerable;
        }

    }
    public System.Collections.IEnumerable GetEnumerable(string keyID)
    {
        if (m_enumerableDic.ContainsKey(keyID))
        {
            return m_enumerableDic[keyID];
        }
        return null;
    }
    public void ClearEnumerable()
    {
        m_enumerableDic.Clear();
    }


    #endregion
}
