/*
 * Waits until the owner's clip reaches a chosen point in its loop, then ends; it also ends as soon
 * as the clip is not playing.
 */
using UnityEngine;

namespace Skill
{
    public class CheckAnimNode : SkillNode
    {
        public AnimationClip clip;
        public float CALL_NEXT_TIME;
        AnimationState state;
        private Animation animation;

        protected override void Begin()
        {
            base.Begin();
            if (null == state)
            {
                animation = Owner.GetComponent<Animation>();
                state = animation[clip.name];
            }
        }

        public override void Update()
        {
            if (animation && animation.IsPlaying(clip.name))
            {
                // normalizedTime % 1 is the position within the current loop, so with
                // CALL_NEXT_TIME 0.5 the node ends only while that fraction lies between 0.5 and
                // 0.6.
                if (state.normalizedTime % 1.0f >= CALL_NEXT_TIME && state.normalizedTime % 1.0f < CALL_NEXT_TIME + 0.1f)
                {
                    End();
                }
            }
            else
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
