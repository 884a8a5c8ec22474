/*
 * Turns two positions from the runtime attributes into the unit direction from the first to the
 * second, stores it under outRTKey and ends at once.
 */
using UnityEngine;

namespace Skill
{
    public class TwoVector3ToDirNode : SkillNode
    {
        public string inputVector3RTKeyBegin;

        public string inputVector3RTKeyEnd;

        public string outRTKey;

        protected override void Begin()
        {
            base.Begin();
            Vector3 beginPos = (Vector3)RuntimeAttr[inputVector3RTKeyBegin];
            Vector3 endPos = (Vector3)RuntimeAttr[inputVector3RTKeyEnd];

            // Equal points give Vector3.zero, because normalizing a near-zero vector yields zero
            // in Unity.
            RuntimeAttr[outRTKey] = (endPos - beginPos).normalized;

            End();
        }

        public override void Update()
        {
        }

        protected override void End()
        {
            base.End();
        }
    }
}
