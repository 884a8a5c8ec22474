/*
 * Computes a point that lies range units from a start position along a direction, both read from
 * the runtime attributes. It stores the point under outPosRTKey and ends at once, so the next
 * nodes run from inside Begin.
 */
using UnityEngine;

namespace Skill
{
    /// <summary>
    ///     方向和位置求目标地点
    /// </summary>
    public class DirAndPosToPosNode : SkillNode
    {
        public string inputInitPosRTKey;
        public string inputDirRTKey;

        public string outPosRTKey;

        public float range;

        protected override void Begin()
        {
            base.Begin();
            Vector3 initPos = (Vector3)RuntimeAttr[inputInitPosRTKey];
            Vector3 dir = (Vector3)RuntimeAttr[inputDirRTKey];
            // dir is not normalized here, so range scales whatever length dir has. For example,
            // start (0,0,0), dir (0,0,1) and range 5 give (0,0,5).
            RuntimeAttr[outPosRTKey] = initPos + dir * range;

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
