/*
 * An AI filter node that looks at the skills the cooldown stage left usable and keeps those whose
 * raise condition is distance to the owner's visible target. It tests each one with its own
 * compare type and value and adds the heaviest match to the graph's candidate list. It reads the
 * not-cooling dictionary from the shared attributes, so a node that stores that dictionary must
 * run earlier in the same pass. It calls End, which runs the next AI nodes, only when a match is
 * found; otherwise the chain stops here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Skill
{
    public class DistanceRaiseWayNode : SkillsAINode
    {
        [NonSerialized]
        private float value;

        [NonSerialized]
        private List<SkillsAIGraph.StRTInfo> raiseSkills;

        [NonSerialized]
        private ECompareType compareType = ECompareType.LESSER;

        protected override void Begin()
        {
            base.Begin();
            // Without a visible target there is no distance to measure, so the chain stops without
            // calling End.
            if (Owner.BlackBoard.VisibleTarget == null)
            {
                return;
            }

            var notCoolingSkilss = Attr[SkillsAIGraph.NOT_COOLING_SKILLS_KEY] as Dictionary<int, SkillsAIGraph.StRTInfo>;

            if (notCoolingSkilss == null) return;

            // The list is kept between passes and cleared rather than recreated.
            if (raiseSkills == null)
            {
                raiseSkills =
                    new List<SkillsAIGraph.StRTInfo>();
            }
            else
            {
                raiseSkills.Clear();
            }

            var iter = notCoolingSkilss.GetEnumerator();
            KeyValuePair<int, SkillsAIGraph.StRTInfo> kv;
            while (iter.MoveNext())
            {
                kv = iter.Current;
                if (kv.Value.item.RCond.eRType == ERaiseCondition.Distance)
                {
                    raiseSkills.Add(kv.Value);
                }
            }

            if (raiseSkills.Count <= 0)
            {
                return;
            }

            SkillsAIGraph.StRTInfo rtSkill = null;
            for (int i = 0; i < raiseSkills.Count; i++)
            {
                // compareType and value are overwritten for each candidate, so after the loop they
                // hold only the last skill tested.
                compareType = raiseSkills[i].item.RCond.eCType;
                value = raiseSkills[i].item.RCond.value;
                Vector3 enemyPos = Owner.BlackBoard.VisibleTarget.Position;
                bool canUse = false;
                switch (compareType)
                {
                    case ECompareType.LESSER:
                        Vector3 dis = enemyPos - Owner.Position;
                        // Squared lengths avoid a square root: a value of 5 is compared as
                        // sqrMagnitude against 25.
                        canUse = dis.sqrMagnitude < value * value;
                        break;
                    case ECompareType.GREATER:
                        canUse = (enemyPos - Owner.Position).sqrMagnitude > value * value;
                        break;
                    case ECompareType.EQUAL:
                        // EQUAL accepts a distance within 0.2 of value. For example, value 5
                        // matches distances strictly between 4.8 and 5.2.
                        canUse = Mathf.Abs(Vector3.Distance(enemyPos, Owner.Position) - value) < 0.2f;
                        break;
                }

                if (canUse)
                {
                    if (rtSkill == null)
                    {
                        rtSkill = raiseSkills[i];
                    }
                    else if (rtSkill.weight < raiseSkills[i].weight)
                    {
                        rtSkill = raiseSkills[i];
                    }
                }
            }

            if (rtSkill != null)
            {
                skill.CanUseSkills.Add(rtSkill);
                End();
            }
        }
    }
}
