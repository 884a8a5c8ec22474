/*
 * Per-agent shared attributes: serialized parallel Keys and Values lists of named transforms that
 * InitDefault loads into a dictionary. InitDefault must be called before the indexer or
 * ContainsKey, because the dictionary itself is not serialized.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SkillShareAttr
{
    private Dictionary<string, object> m_Attribute;

    [SerializeField]
    [HideInInspector]
    public List<string> Keys = new List<string>();

    [SerializeField]
    [HideInInspector]
    public List<Transform> Values = new List<Transform>();


    public static readonly string LeftHand = "LeftHand";
    public static readonly string RightHand = "RightHand";
    public static readonly string Head = "Head";

    public void InitDefault()
    {
        m_Attribute = new Dictionary<string, object>();
        for (int i = 0; i < Keys.Count; i++)
        {
            // Keys and Values are paired by index. A duplicate key keeps the later transform, and
            // Values must be at least as long as Keys.
            m_Attribute[Keys[i]] = Values[i];
        }
    }

    public object this[string key]
    {
        get { return m_Attribute[key]; }
        set { m_Attribute[key] = value; }
    }

    public bool ContainsKey(string key)
    {
        return m_Attribute.ContainsKey(key);
    }
}
