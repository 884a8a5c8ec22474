/*
 * A string-keyed bag of per-run values that skill nodes pass along a chain. Reading a missing key
 * throws, while writing a key adds or overwrites it.
 */
using System.Collections.Generic;

namespace Skill
{
    public class SkillRuntimeAttr
    {
        public Dictionary<string, object> m_Attribute = new Dictionary<string, object>();

        public object this[string key]
        {
            get { return m_Attribute[key]; }
            set { m_Attribute[key] = value; }
        }

        public void CopyTo(SkillRuntimeAttr _RuntimeAttr)
        {
            var iter = m_Attribute.GetEnumerator();
            while (iter.MoveNext())
            {
                var kv = iter.Current;
                // CopyTo merges into the target: keys the target has that are absent here are
                // kept.
                _RuntimeAttr.m_Attribute[kv.Key] = kv.Value;
            }
        }

        public void Clear()
        {
            m_Attribute.Clear();
        }
    }
}
