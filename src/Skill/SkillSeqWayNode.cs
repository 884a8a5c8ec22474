/*
 * An AI node that proposes the next skill from the owner's fixed skill sequence, waiting between
 * steps by the matching entry of the delay sequence. The position in the sequence is kept in the
 * shared attributes, so it persists across passes. It advances only when that skill is off
 * cooldown and the delay has passed, and only then calls End.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Skill
{
    public class SkillSeqWayNode : SkillsAINode
    {
        private Dictionary<int, SkillsAIGraph.StRTInfo> notCoolingSkills;

        [NonSerialized]
        private float lastExecTime;

        protected override void Begin()
        {
            base.Begin();
            notCoolingSkills = Attr[SkillsAIGraph.NOT_COOLING_SKILLS_KEY] as Dictionary<int, SkillsAIGraph.StRTInfo>;
            
            int skillSeqIndex = 0;

            if(Attr.ContainsKey(SkillsAIGraph.SKILL_SEQ_INDEX))
            {
                skillSeqIndex = (int) Attr[SkillsAIGraph.SKILL_SEQ_INDEX];
            }

            // The index wraps: with 3 skills, index 4 picks sindex 1.
            int sindex = skillSeqIndex % Owner.BlackBoard.ModelData.skillSeqs.Count;
            
            int skillId = Owner.BlackBoard.ModelData.skillSeqs[sindex];

            float delayTime = 0;
            // The first skill of each cycle has no delay. sindex 2 uses delaySeqs[1], wrapped by
            // the length of that list.
            if (sindex > 0)
            {
                int dindex = Owner.BlackBoard.ModelData.delaySeqs.Count;
                delayTime = Owner.BlackBoard.ModelData.delaySeqs[(sindex - 1) % dindex];
            }

            if (Time.timeSinceLevelLoad - lastExecTime >= delayTime ||
                Time.timeSinceLevelLoad - lastExecTime < 0)
            {
                if (notCoolingSkills != null)
                {
                    SkillsAIGraph.StRTInfo rti;
                    if (notCoolingSkills.TryGetValue(skillId, out rti))
                    {
                        // Weight 10 is written into the shared cooldown record, so it stays on
                        // that skill's record in later passes.
                        rti.weight = 10;
                        skill.CanUseSkills.Add(rti);

                        skillSeqIndex++;
                        Attr[SkillsAIGraph.SKILL_SEQ_INDEX]=skillSeqIndex;
                        // lastExecTime belongs to this node instance, so the delay is timed from
                        // this node's last proposal.
                        lastExecTime = Time.timeSinceLevelLoad;
                        End();
                    }
                }
            }
        }

        protected override void End()
        {
            base.End();
        }
    }
}
