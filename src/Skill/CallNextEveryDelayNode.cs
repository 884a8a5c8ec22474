/*
 * Fires this node's next nodes repeatedly at a fixed interval until totalTime runs out, and can
 * also fire them once at Begin, then ends itself. The graph calls Update on it each frame while it
 * is registered.
 */
namespace Skill
{
    /// <summary>
    ///     隔段时间CallNode
    /// </summary>
    public class CallNextEveryDelayNode : SkillNode
    {
        public float totalTime;
        public float delayTime;
        public bool IsExecImmediately;
        private float restTime;
        private float lastTime;

        protected override void Begin()
        {
            base.Begin();
            if (IsExecImmediately)
            {
                CallNext();
            }

            restTime = totalTime;
            lastTime = UnityEngine.Time.timeSinceLevelLoad;
        }

        public override void Update()
        {
            restTime -= UnityEngine.Time.deltaTime;
            if (restTime < 0)
            {
                End();
                return;
            }

            if (UnityEngine.Time.timeSinceLevelLoad - lastTime >= delayTime)
            {
                CallNext();
                // Advancing lastTime by delayTime, rather than setting it to now, keeps the ticks
                // on a fixed grid. For example, with delayTime 0.5 and a gap of 0.6 s, it fires
                // once and the next tick comes 0.4 s later. At most one tick fires per frame.
                lastTime += delayTime;
            }
        }

        protected override void End()
        {
            base.End();
        }
    }
}
