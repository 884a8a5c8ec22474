/*
 * Runs one skill's node graph. Execute takes the launcher's shared attributes and owner, starts
 * the start node, and subscribes OnUpdate to the launcher's update event. Each OnUpdate first
 * drops the nodes queued for removal, then updates every running node, and unsubscribes once none
 * remain. Nodes register and unregister themselves through AddExecuteNode and RemoveExecuteNode.
 * The node cache keyed by UKEY lives here, so copies persist between casts.
 */
using System;
using System.Collections.Generic;
using NodeInspector;
using UnityEngine;

namespace Skill
{
    [CreateAssetMenu]
    public class SkillNodeGraph : ScriptableObject
    {
        public enum SkillState
        {
            Active,
            Fail,
            Success
        }

        [Graph("StartNode")]
        public List<SkillNode> OneWayNodes;

        public Agent Owner { get; private set; }
        public SkillNode StartNode;

        [NonSerialized] private SkillLauncher launcher;

        [NonSerialized] public SkillShareAttr Attr;
        [NonSerialized]
        private List<SkillNode> CurrRunNodes = new List<SkillNode>();

        [NonSerialized]
        private List<SkillNode> NeedRemoveNodes = new List<SkillNode>();

        [HideInInspector]
        public SkillData SkillConfig;
        [HideInInspector]
        public bool IsCastAnimationEnd ;
        public Dictionary<string, List<SkillNode>> Cache=new Dictionary<string, List<SkillNode>>();
        public void OnUpdate()
        {
            // Removals are applied here rather than in RemoveExecuteNode, so nodes that end during
            // the update loop below do not shift the list being iterated.
            for (int i = 0; i < NeedRemoveNodes.Count; i++)
            {
                if (CurrRunNodes.Contains(NeedRemoveNodes[i]))
                {
                    CurrRunNodes.Remove(NeedRemoveNodes[i]);
                }
            }

            NeedRemoveNodes.Clear();

            for (int i = 0; i < CurrRunNodes.Count; i++)
            {
                // Nodes started during this loop are appended, and because Count is read on each
                // pass they are also updated this frame.
                CurrRunNodes[i].Update();
            }

            // Once nothing runs, the graph stops receiving updates until Execute is called again.
            if (CurrRunNodes.Count <= 0)
            {
                launcher.OnUpdate -= OnUpdate;
            }
        }

        public void Execute(SkillLauncher m_launcher)
        {
            launcher = m_launcher;

            Attr = m_launcher.SharedAttr;
            Owner = m_launcher.Owner;
            IsCastAnimationEnd = false;
            StartNode.Execute(this);

            // Removing before adding keeps a single subscription even when Execute runs again
            // before the graph finishes.
            launcher.OnUpdate -= OnUpdate;
            launcher.OnUpdate += OnUpdate;
        }

        public void AddExecuteNode(SkillNode node)
        {
            if (!CurrRunNodes.Contains(node))
            {
                CurrRunNodes.Add(node);
            }
        }

        public void RemoveExecuteNode(SkillNode node)
        {
            if (CurrRunNodes.Contains(node))
            {
                NeedRemoveNodes.Add(node);
            }
        }

        public bool IsComplete()
        {
            // This becomes true only after OnUpdate has applied the pending removals.
            return CurrRunNodes.Count == 0;
        }

        public bool IsCastAniEnd()
        {
            return IsCastAnimationEnd;
        }

        public void Stop()
        {
        }
    }
}
