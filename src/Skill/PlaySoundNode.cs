/*
 * Plays the configured clip through the owner when the node starts and ends on the next Update.
 */
using UnityEngine;

namespace Skill
{
    public class PlaySoundNode : SkillNode
    {
        //参数输入key，播放音效位置
        public string inputPosRTkey;
        public AudioClip clip;

        Vector3 position;

        protected override void Begin()
        {
            base.Begin();
            //播放音效
            Owner.SoundPlay(clip);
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
