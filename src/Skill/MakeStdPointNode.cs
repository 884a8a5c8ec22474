/*
 * Stores the owner's position and a reference point in runtime attributes for later nodes; the
 * reference is the blackboard's dangerous enemy when there is one, otherwise the owner's own
 * position. Ends on the next Update.
 */
using UnityEngine;

namespace Skill
{
    /// <summary>
    /// 生成位置
    /// </summary>
    public class MakeStdPointNode : SkillNode
    {
        /// <summary>
        /// 输出key，原点
        /// </summary>
        public string outPutSlefRTKey;
        /// <summary>
        /// 输出key，参照点
        /// </summary>
        public string outPutStdRTKey;

        protected override void Begin()
        {
            base.Begin();
            //记录自身位置
            RuntimeAttr[outPutSlefRTKey] = Owner.Position;

            //记录参照点
            if (null != Owner.BlackBoard.DangerousEnemy)
            {
                RuntimeAttr[outPutStdRTKey] = Owner.BlackBoard.DangerousEnemy.Position;
            }
            else
            {
                // With no enemy, both keys hold the same position.
                RuntimeAttr[outPutStdRTKey] = Owner.Position;
            }
        }

        public override void Update()
        {
            End();
        }

        protected override void End()
        {
            base.End();
        }
    }
}
