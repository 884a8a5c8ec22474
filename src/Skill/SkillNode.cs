/*
 * Base class of skill graph nodes. Execute binds a node to its graph, shared attributes and owner,
 * and Begin registers it as running. A subclass finishes by calling End, which returns the
 * instance to the graph's cache under its UKEY and then, through ExecuteNext, starts the next
 * nodes and unregisters this one. CallNext passes the runtime attributes on and gives each next
 * node a UKEY built from this node's key, the next node's TAG and its index. A next node that is
 * still active is replaced by a cached or newly instantiated copy. The graph calls Update each
 * frame while a node is registered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Skill
{
    /// <summary>
    ///     技能相关节点
    /// </summary>
    [NodeInspector.OneWay]
    public abstract class SkillNode : NodeInspector.ScriptableObjectNode
    {
        public enum NodeState
        {
            None,
            Active,
            Finish,
        }

        /// <summary>
        /// UKEY is a chain of three-digit groups, one per step from the start node, that names a
        /// node instance in the graph's cache.
        /// </summary>
        [HideInInspector] public string UKEY = string.Empty;
        /// <summary>
        /// Synergy nodes are never swapped for copies in CallNext and never stored in the cache by
        /// End.
        /// </summary>
        public bool IsSynergyNode;
        public int TAG;

        [NodeInspector.OneWay]
        public List<SkillNode> NextNodes;


        [NonSerialized] protected SkillNodeGraph skill;

        [NonSerialized] public SkillRuntimeAttr RuntimeAttr = new SkillRuntimeAttr();

        [NonSerialized] protected SkillShareAttr Attr;
        [NonSerialized] protected Agent Owner;

        public NodeState State { get; set; }

        public virtual void Execute(SkillNodeGraph skill)
        {
            this.skill = skill;
            Attr = skill.Attr;
            Owner = skill.Owner;
            if (this == skill.StartNode)
            {
                UKEY = MakeUKey(this);
            }

            Begin();
        }

        public virtual void CallNext()
        {
            if (NextNodes != null && NextNodes.Count > 0)
            {
                for (int i = 0; i < NextNodes.Count; i++)
                {
                    var node = NextNodes[i];
                    // A node still active from an earlier call cannot be reused in place. A copy
                    // is taken from the cache list for its key, or, if none is there, instantiated
                    // from the node.
                    if (node.State == NodeState.Active)
                    {
                        if (!node.IsSynergyNode)
                        {
                            var ukey = MakeUKey(node, i);
                            if (skill.Cache.ContainsKey(ukey))
                            {
                                if (skill.Cache[ukey].Count > 0)
                                {
                                    node = skill.Cache[ukey][0];
                                    skill.Cache[ukey].RemoveAt(0);
                                }
                                else
                                {
                                    node = UnityEngine.Object.Instantiate(node);
                                }
                            }
                            else
                            {
                                node = UnityEngine.Object.Instantiate(node);
                            }
                        }
                    }

                    ////生成唯一的UKEY
                    ///一部分是前一个节点带来的UKEY
                    ///下一个运行的节点TAG和下一个Node的节点在所以里面的排序
                    node.UKEY = MakeUKey(node, i);
                    // DoSomethingBeforeCallNext sees the node with its key already set but before
                    // the attributes are copied into it.
                    DoSomethingBeforeCallNext(node, i);
                    // Copying merges into the next node's attributes, overwriting equal keys and
                    // keeping all other keys.
                    RuntimeAttr.CopyTo(node.RuntimeAttr);
                    node.Execute(skill);
                }
            }
        }

        protected virtual void ExecuteNext()
        {
            CallNext();

            // CallNext runs before the state is reset, so next nodes that reach End synchronously
            // finish first. The graph applies the removal only on its next update.
            State = NodeState.None;
            skill.RemoveExecuteNode(this);
            // Clearing after passing the attributes on means each run starts with only what the
            // previous node hands it.
            RuntimeAttr.Clear();
        }

        /// <summary>
        ///     在CallNext之前干点什么，父类自己覆盖下
        /// </summary>
        public virtual void DoSomethingBeforeCallNext(SkillNode node, int index)
        {
        }

        /// <summary>
        ///     加上节点遍历的索引，能唯一表示该节点。首节点使用用string.Empty(因为每个节点的首节点都不同，会导致每个节点的首节点的UKEY不同)
        /// </summary>
        public string MakeUKey(SkillNode node, int index = 0)
        {
            if (node != this)
            {
                // For example, UKEY "010" with a next node of TAG 3 at index 2 gives "010" + "032"
                // = "010032".
                return UKEY + (node.TAG * 10 + index).ToString("000");
            }

            // For the node itself only its own group is returned; for example, a start node with
            // TAG 0 gets "000".
            return (node.TAG * 10 + index).ToString("000");
        }

        protected virtual void Begin()
        {
            State = NodeState.Active;
            // AddExecuteNode ignores a node that is already registered.
            skill.AddExecuteNode(this);
        }

        protected virtual void End()
        {
            // Finish marks the node as reusable in place, because CallNext replaces only nodes
            // that are Active.
            State = NodeState.Finish;

            List<SkillNode> nd = null;
            //协同节点是不能回收的
            if (!IsSynergyNode)
            {
                // End files this instance under its own UKEY, which is the key CallNext looks up
                // when the same position in the chain is reached again.
                if (!skill.Cache.TryGetValue(UKEY, out nd))
                {
                    nd = new List<SkillNode>();
                    skill.Cache[UKEY] = nd;
                }

                nd.Add(this);
            }

            ExecuteNext();
        }

        public abstract void Update();
    }
}
