/*
 * Base class of AI decision nodes. Execute binds the node to its graph, shared attributes and
 * owner and calls Begin; a subclass calls End to run every next node in order with a copy of its
 * runtime attributes. These nodes run to completion within the graph's Execute and are never
 * updated per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Skill
{
    /// <summary>
    ///     技能释放AI的基类节点
    /// </summary>
    [NodeInspector.OneWay]
    public abstract class SkillsAINode : NodeInspector.ScriptableObjectNode
    {
        [NodeInspector.OneWay]
        public List<SkillsAINode> NextNodes;

        [NonSerialized] protected SkillsAIGraph skill;

        [NonSerialized] public SkillRuntimeAttr RuntimeAttr = new SkillRuntimeAttr();

        [NonSerialized] protected SkillShareAttr Attr;
        [NonSerialized] protected Agent Owner;

        public virtual void Execute(SkillsAIGraph skill)
        {
            this.skill = skill;
            Attr = skill.Attr;
            Owner = skill.Owner;

            Begin();
        }

        public virtual void ExecuteNext(SkillsAIGraph skill)
        {
            if (NextNodes != null && NextNodes.Count > 0)
            {
                for (int i = 0; i < NextNodes.Count; i++)
                {
                    var node = NextNodes[i];
                    RuntimeAttr.CopyTo(node.RuntimeAttr);
                    node.Execute(skill);
                }
            }

            // Cleared after the next nodes have run, since each of them received its own copy.
            RuntimeAttr.Clear();
        }

        protected virtual void Begin()
        {
        }

        protected virtual void End()
        {
            ExecuteNext(skill);
        }
    }
}
