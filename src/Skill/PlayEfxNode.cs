/*
 * Launches a projectile effect from one runtime point toward another along one of four LaunchType
 * paths, and ends it after a set time or on a hit. In hit mode each Update sweeps a ray or sphere
 * against mask from the previous position to the current one, and a hit snaps the effect to the
 * contact point. End stores the final effect position under outHitPosRTKey for later nodes, then
 * hides the instance far below the scene. A fixed 8-second cap ends the flight in either mode.
 */
using UnityEngine;

namespace Skill
{
    public class PlayEfxNode : SkillNode
    {
        //输入参数key，起始位置
        public string initPosKey;
        /// <summary>
        /// 输入参数key，发射位置
        /// </summary>
        public string targetPosKey;
        /// <summary>
        /// 输出参数key，碰撞点坐标
        /// </summary>
        public string outHitPosRTKey;
        public enum LaunchType
        {
            Fixed,
            Line,
            Curve,
            Parabola
        };
        public GameObject efx;
        public LaunchType launchType;
        public float speed;
        public LayerMask mask;
        public float raduis;
        //等待时间，如果不大于0，则由外部设置碰撞方式结束
        public float delayTime = -1f;
        public float middleH = 30f;

        Vector3 _lastPos;
        Vector3 _launchDir;
        //是否通过时间回收
        bool _isRecvByTime;
        float _delayTime;

        Vector3 initPos;
        Vector3 targetPos;
        [System.NonSerialized]
        GameObject efxInstance;


        /// <summary>
        /// 强制结时，此处可以用任何飞行器过最远距离反算出来
        /// </summary>
        private readonly float FORCE_END_TIME = 8f;
        private float forceEndTime = 8f;
        protected override void Begin()
        {
            base.Begin();
            forceEndTime = FORCE_END_TIME;
            // The instance is created on the first Begin and reused afterwards.
            if (efxInstance == null)
            {
                efxInstance = GameObject.Instantiate(efx);
            }
            efxInstance.SetActive(true);
            initPos = (Vector3)RuntimeAttr[initPosKey];
            targetPos = (Vector3)RuntimeAttr[targetPosKey];
            efxInstance.transform.position = initPos;
            _lastPos = initPos;
            // A positive delayTime means a timed end with no collision checks; zero or negative
            // means the flight ends on a hit.
            _isRecvByTime = delayTime > 0;
            //朝向一个点的做法，如果发射器或提供器支持发射，则使用
            if (launchType == LaunchType.Line)
            {
                LaunchingStation.LineLaunch(efxInstance, speed, targetPos - initPos);
            }
            else if (launchType == LaunchType.Fixed)
            {
                // Fixed only turns the effect toward the target; this node moves nothing itself,
                // so in hit mode only the 8-second cap ends it.
                efxInstance.transform.LookAt(targetPos);
            }
            else if (launchType == LaunchType.Parabola)
            {
                LaunchingStation.ParabolaLaunchByTarget(efxInstance, targetPos, speed, 9.81f, true);
            }
            else if (launchType == LaunchType.Curve)
            {
                // Curve bends through a control point middleH above the midpoint: (0,0,0) to
                // (10,0,0) with middleH 30 uses (5,30,0).
                Vector3 middlePos = (initPos + targetPos) * 0.5f + Vector3.up * middleH;
                LaunchingStation.CurveLaunchByMiddle(efxInstance, targetPos, middlePos, speed, false);
            }
            _delayTime = delayTime;
        }

        public override void Update()
        {
            if (_isRecvByTime)
            {
                _delayTime -= Time.deltaTime;
                if (_delayTime <= 0f)
                {
                    End();
                    return;
                }
            }
            else
            {
                // Sweeping the whole step since the last frame catches hits that a fast projectile
                // would pass between frames.
                _launchDir = efxInstance.transform.position - _lastPos;
                float magnitude = _launchDir.magnitude;
                if (magnitude > 0)
                {
                    int count = 0;
                    if (raduis > 0f)
                    {
                        // Results go into the shared UnGfx.rayHits buffer, and only the first
                        // entry written is used; it is not chosen by distance here.
                        count = Physics.SphereCastNonAlloc(_lastPos, raduis, _launchDir.normalized, UnGfx.rayHits, magnitude, mask.value, QueryTriggerInteraction.Ignore);
                    }
                    else
                    {
                        count = Physics.RaycastNonAlloc(_lastPos, _launchDir.normalized, UnGfx.rayHits, magnitude, mask.value, QueryTriggerInteraction.Ignore);
                    }
                    //有碰撞
                    if (count > 0)
                    {
                        //更新位置
                        efxInstance.transform.position = UnGfx.rayHits[0].point;
                        End();
                        return;
                    }
                }
                // Advanced only when nothing was hit, so the next sweep starts where this one
                // ended.
                _lastPos = efxInstance.transform.position;
            }
            forceEndTime -= Time.deltaTime;
            if (forceEndTime <= 0f)
            {
                End();
            }
        }

        protected override void End()
        {
            //记录击中位置，用于ui绘制
            if (!string.IsNullOrEmpty(outHitPosRTKey))
            {
                // This is the contact point after a hit, or wherever the effect was when time ran
                // out.
                RuntimeAttr[outHitPosRTKey] = efxInstance.transform.position;
            }
            base.End();
            if (efxInstance != null)
            {
                efxInstance.SetActive(false);
                efxInstance.transform.position = Vector3.down * 1000f;
            }
        }

    }
}
