/*
 * Holds the node for _DELAY_TIME seconds of frame time after each Begin, then ends it; a zero or
 * negative delay ends it on the first Update.
 */
using UnityEngine;

namespace Skill
{
    public class DelayTimeNode : SkillNode
    {
        public float _DELAY_TIME;
        private float delayTime = 0;

        protected override void Begin()
        {
            base.Begin();
            delayTime = _DELAY_TIME;
        }

        public override void Update()
        {
            delayTime -= Time.deltaTime;
            if (delayTime <= 0)
            {
                End();
            }
        }

        protected override void End()
        {
            base.End();
        }
    }
}
