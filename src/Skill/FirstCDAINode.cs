/*
 * Creates a cooldown record for each of the owner's default skills the first time its id is seen.
 * It then collects the skills whose cooldown has elapsed into a dictionary and stores it in the
 * shared attributes, together with the full cooldown table, for later AI nodes such as the
 * distance and sequence nodes. It also clears the graph's candidate list so each pass starts
 * empty, and it always calls End to pass control on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Skill
{
    /// <summary>
    ///     筛选出处于CD之外的技能
    /// </summary>
    public class FirstCDAINode : SkillsAINode
    {
        [NonSerialized]
        private Dictionary<int, SkillsAIGraph.StRTInfo> skillCDs;

        [NonSerialized]
        private Dictionary<int, SkillsAIGraph.StRTInfo> legals;

        protected override void Begin()
        {
            base.Begin();
            Dictionary<int, SkillData> skills = Owner.BlackBoard.ModelData.defaultSkills;
            //filter cd
            if (skillCDs == null)
            {
                skillCDs = new Dictionary<int, SkillsAIGraph.StRTInfo>();
            }

            var iter = skills.GetEnumerator();
            KeyValuePair<int, SkillData> kv;
            SkillData sd;
            SkillsAIGraph.StRTInfo stCoolDown;
            while (iter.MoveNext())
            {
                kv = iter.Current;
                sd = kv.Value;
                stCoolDown = null;
                // Existing records are kept as they are, so their lastExecTime, which the graph
                // stamps when a skill is chosen, survives between passes.
                if (!skillCDs.TryGetValue(sd.id, out stCoolDown))
                {
                    stCoolDown = new SkillsAIGraph.StRTInfo();
                    stCoolDown.item = sd;
                    stCoolDown.weight = sd.weight;
                    stCoolDown.cd = sd.cd;
                    // Setting lastExecTime to -cd makes a new skill usable at once: at any time t
                    // of 0 or more, t - (-cd) is at least cd.
                    stCoolDown.lastExecTime = -sd.cd;
                    skillCDs[sd.id] = stCoolDown;
                }
            }

            if (legals == null)
            {
                legals = new Dictionary<int, SkillsAIGraph.StRTInfo>();
            }
            else
            {
                legals.Clear();
            }

            var iterCD = skillCDs.GetEnumerator();
            while (iterCD.MoveNext())
            {
                var cdKv = iterCD.Current;
                SkillsAIGraph.StRTInfo rti = cdKv.Value;
                // The negative case also counts as ready. A lastExecTime later than the current
                // level time, as after the level clock restarts, therefore does not block the
                // skill.
                if (Time.timeSinceLevelLoad - rti.lastExecTime >= rti.cd ||
                    Time.timeSinceLevelLoad - rti.lastExecTime < 0)
                {
                    legals[cdKv.Key]=cdKv.Value;
                }
            }

            Attr[SkillsAIGraph.NOT_COOLING_SKILLS_KEY] = legals;
            Attr[SkillsAIGraph.CD_SKILLCDS_KEY] = skillCDs;
            skill.CanUseSkills.Clear();
            End();
        }
    }
}
