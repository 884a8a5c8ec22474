/*
 * Drives a slow value stored on the blackboard under ESkillImpactType.Frozen through fade-in, hold
 * and fade-out phases and writes it every Update. Hits closer together than FadeTime build the
 * value up; once their spacing adds up to FadeTime, it holds at SpeedAdden for HoldTime, then
 * falls linearly to zero and ends. End clears the phase state so the next Begin starts fresh.
 */
using UnityEngine;

namespace Skill
{
    public class FrozenBuffNode : SkillNode
    {
        public float SpeedAdden = 0.1f;
        public float FadeTime;
        public float HoldTime;
        enum FrozenState
        {
            None = 0,
            FadeIn,
            Holden,
            FadeOut
        }
        [System.NonSerialized]
        float passFadeInTime;
        [System.NonSerialized]
        float currSpeedAdden;
        [System.NonSerialized]
        float lastExecTime = -10f;
        [System.NonSerialized]
        FrozenState state;
        [System.NonSerialized]
        float passTime;
        protected override void Begin()
        {
            base.Begin();
            // A Begin during hold or fade-out is ignored, so further hits do not extend the hold.
            if (state == FrozenState.FadeOut || state == FrozenState.Holden)
            {
                return;
            }
            float dTime = 0f;
            // Example with FadeTime 2: a first hit finds a gap over 2 s and gets dTime 0, adding
            // nothing; a hit at 1 s later gets dTime 1, timeT 0.5, and adds half of SpeedAdden.
            if (Time.timeSinceLevelLoad - lastExecTime > FadeTime)
            {
                lastExecTime = Time.timeSinceLevelLoad;
                dTime = 0f;
            }
            else
            {
                dTime = Time.timeSinceLevelLoad - lastExecTime;
                lastExecTime = Time.timeSinceLevelLoad;
            }
            passFadeInTime += dTime;
            float timeT = 1f;
            if (FadeTime >= 0.1f)
            {
                timeT = Mathf.Min(1f, dTime / FadeTime);
            }
            currSpeedAdden += SpeedAdden * timeT;
            // Reaching the full fade-in time, or a fade shorter than 0.1 s, jumps straight to
            // SpeedAdden and starts the hold.
            if (passFadeInTime / FadeTime >= 0.999f || FadeTime < 0.1f)
            {
                currSpeedAdden = SpeedAdden;
                state = FrozenState.Holden;
            }
            else
            {
                state = FrozenState.FadeIn;
            }
            passTime = 0f;
        }

        public override void Update()
        {
            if (state == FrozenState.FadeIn)
            {
                if (passFadeInTime <= 0f)
                {
                    currSpeedAdden = 0f;
                }
                else
                {
                    // Between hits the value eases back toward zero; a small passFadeInTime makes
                    // the Lerp step larger, so little build-up decays fast.
                    currSpeedAdden = Mathf.Lerp(currSpeedAdden, 0f, Time.deltaTime / passFadeInTime);
                }
                // Each Begin resets passTime, so the node ends only if no new hit arrives for
                // FadeTime.
                if (passTime >= FadeTime)
                {
                    End();
                }
            }
            else if (state == FrozenState.Holden)
            {
                if (passTime >= HoldTime)
                {
                    state = FrozenState.FadeOut;
                }
            }
            else if (state == FrozenState.FadeOut)
            {
                if (passTime > HoldTime + FadeTime)
                {
                    End();
                }
                else
                {
                    // Example: HoldTime 3, FadeTime 2 and passTime 4 give p 0.5, leaving half of
                    // SpeedAdden.
                    float p = (passTime - HoldTime) / FadeTime;
                    currSpeedAdden = SpeedAdden - SpeedAdden * p;
                }
            }
            passTime += Time.deltaTime;
            // This runs after any End in this frame, so the ending frame writes 0.
            Owner.BlackBoard.BuffDatas[ESkillImpactType.Frozen] = currSpeedAdden;
        }

        protected override void End()
        {
            base.End();
            passTime = 0f;
            passFadeInTime = 0f;
            currSpeedAdden = 0f;
            state = FrozenState.None;
        }
    }
}
