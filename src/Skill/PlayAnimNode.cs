/*
 * Plays a clip on the owner's Animation, or on one taken from a Transform stored under
 * inputAnimNode, and ends once the clip passes CALL_NEXT_TIME within its loop or stops playing.
 */
using UnityEngine;

namespace Skill
{
    public class PlayAnimNode : SkillNode
    {
        public AnimationClip clip;
        public float CALL_NEXT_TIME;
        public bool dontInTerrupt = false;
        public string inputAnimNode = "EMPTY";
        AnimationState state;
        private Animation animation;

        protected override void Begin()
        {
            base.Begin();
            // Lookup happens once and is reused on later Begins; "EMPTY", an empty key, or a
            // Transform without Animation falls back to the owner.
            if (null == state)
            {
                if (!string.IsNullOrEmpty(inputAnimNode) && !inputAnimNode.Equals("EMPTY"))
                {
                    Transform go = Attr[inputAnimNode] as Transform;
                    if (go != null)
                    {
                        animation = go.GetComponent<Animation>();
                    }
                }
                if (animation == null)
                {
                    animation = Owner.GetComponent<Animation>();
                }
                state = animation[clip.name];
            }

            // A clip already playing is restarted through the queue with PlayNow and a 0.1 s
            // cross-fade, unless dontInTerrupt is set; otherwise every other clip is stopped.
            if (animation && animation.IsPlaying(clip.name) && !dontInTerrupt)
            {
                animation[clip.name].layer = 5;
                animation.CrossFadeQueued(clip.name, 0.1f, QueueMode.PlayNow);
            }
            else
            {
                animation[clip.name].layer = 5;
                animation.CrossFade(clip.name, 0.1f, PlayMode.StopAll);
            }
        }

        public override void Update()
        {
            // There is no upper bound on the fraction, so a CALL_NEXT_TIME of 0 ends the node on
            // the first Update.
            if (null == animation || null == state || (state.normalizedTime % 1.0f >= CALL_NEXT_TIME) || !animation.IsPlaying(clip.name))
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
