/*
 * Counts down _DELAY_TIME of frame time after Begin, then ends and marks the running skill's cast
 * animation as finished; a delay at or under 0.0001 ends the node inside Begin without setting
 * that flag.
 */
using UnityEngine;

namespace Skill
{
    public class CastAnimationEndNode : SkillNode
    {
        public float _DELAY_TIME;
        private float delayTime = -1f;
        protected override void Begin()
        {
            base.Begin();
            if (delayTime < 0f)
            {
                delayTime = _DELAY_TIME;
            }

            if(_DELAY_TIME <= 0.0001f)
            {
                this.End();
            }
        }

        public override void Update()
        {
            delayTime -= Time.deltaTime;
            if(delayTime <= 0f)
            {
                End();
                skill.IsCastAnimationEnd = true;
            }
        }

        protected override void End()
        {
            base.End();
            // Going back to -1 lets the next Begin reload the countdown from _DELAY_TIME.
            delayTime = -1f;
        }
    }
}
