/*
 * Chooses which skill an agent should cast. Execute runs the AI node chain from its start node,
 * with each node adding candidates to CanUseSkills. It then returns the id of the highest-weight
 * candidate and stamps that candidate's last execution time, or returns 0 when no candidate was
 * added. CanUseSkills is not cleared here; a node in the chain clears it. The string keys name
 * entries that the nodes share through the launcher's shared attributes.
 */
using System;
using System.Collections.Generic;
using NodeInspector;
using UnityEngine;

namespace Skill
{
    /// <summary>
    ///     技能AI释放系统，会有优先级队列与CD系统
    /// </summary>
    [CreateAssetMenu]
    public class SkillsAIGraph : ScriptableObject
    {
        public static readonly string NOT_COOLING_SKILLS_KEY = "NOT_COOLING_SKILLS_KEY";
        public static readonly string CD_SKILLCDS_KEY = "SKILLS_CD_KEY";
        public static readonly string SKILL_SEQ_INDEX = "SKILL_SEQ_INDEX";

        public class StRTInfo
        {
            public float weight;

            public SkillData item;

            /// <summary>
            /// With the defaults of last execution at -10 and cd 10, a fresh record is ready at
            /// time 0.
            /// </summary>
            public float lastExecTime = -10;

            public float cd = 10;
        }

        [Graph("StartNode")]
        public List<SkillsAINode> OneWayNodes;

        [NonSerialized]
        public List<StRTInfo> CanUseSkills = new List<StRTInfo>();

        public Agent Owner { get; private set; }
        public SkillsAINode StartNode;

        [NonSerialized] private SkillLauncher launcher;

        [NonSerialized] public SkillShareAttr Attr;

        public SkillLauncher Launcher
        {
            get { return launcher; }
        }

        /// <summary>
        ///     any skilling ,returns skill id
        /// </summary>
        public int Execute(SkillLauncher m_launcher)
        {
            launcher = m_launcher;

            Attr = m_launcher.SharedAttr;
            Owner = m_launcher.Owner;
            StartNode.Execute(this);
            if (CanUseSkills.Count == 0)
            {
                return 0;
            }

            int skillId = 0;
            StRTInfo skill = null;
            for (int i = 0; i < CanUseSkills.Count; i++)
            {
                if (skill == null)
                {
                    skill = CanUseSkills[i];
                }
                else if (skill.weight < CanUseSkills[i].weight)
                {
                    skill = CanUseSkills[i];
                }
            }

            skillId = skill.item.id;
            // Stamping the shared record starts the cooldown that the cooldown filter checks on
            // the next pass.
            skill.lastExecTime = Time.timeSinceLevelLoad;
            return skillId;
        }
    }
}
