/*
 * Shakes the main camera's rotation with a DOTween tweener that is built once with auto-kill off
 * and restarted on each Begin; the node ends on the next Update while the shake keeps playing.
 */
using UnityEngine;
using DG.Tweening;

namespace Skill
{
    /// <summary>
    /// 震动节点，可以非结束持续状态
    /// </summary>
    public class ShakeCameraNode : SkillNode
    {
        public Vector3 amount;
        public float time;
        public int vibrato;
        public float randomness;
        Tweener tweener;

        protected override void Begin()
        {
            base.Begin();
            if (null == tweener)
            {
                tweener = Camera.main.transform.DOShakeRotation(time, amount, vibrato, randomness).SetAutoKill(false);
            }
            if (null != tweener)
            {
                // ChangeEndValue reapplies amount before the restart.
                tweener.ChangeEndValue(amount, true).Restart(true);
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
