/*
 * Jitters a transform around a saved resting position with random offsets that shrink linearly to
 * zero. Shake saves that position in world or local space and restarts the timer; Update applies
 * the offsets until the timer reaches the duration.
 */
using UnityEngine;
using DG.Tweening;

public class ShakeCamera : MonoBehaviour
{

    //間隔時間
    public float duration;

    //時間的なもの
    float time;
    public Vector3 amount = Vector3.zero;

    public Transform _transfrom;
    Space space = Space.Self;
    Vector3 prePostion = Vector3.zero;

    public void Shake(Vector3 amount, float t, Space space = Space.Self)
    {
        // A call is ignored while a shake is still running.
        if (time < duration)
        {
            return;
        }

        this.amount = amount;
        duration = t;
        this.space = space;
        time = 0;


        if (space == Space.World)
        {
            prePostion = _transfrom.position;
        }
        else
        {
            prePostion = _transfrom.localPosition;
        }
    }

    void Awake()
    {
        _transfrom = transform;
    }

    float Rand(float s)
    {

        float r = Random.Range(0f, 1f) * 2f - 1f;

        return r * s;
    }

    void Update()
    {
        if (time >= duration)
            return;

        // Falloff goes from 1 down to 0, so halfway through a 0.5-second shake it is 0.5.
        float amo = 1f - (time / duration);
        Vector3 m = Vector3.zero;


        m.x = Rand(amount.x * amo);
        m.y = Rand(amount.y * amo);
        m.z = Rand(amount.z * amo);

        m = m + prePostion;


        if (space == Space.World)
            _transfrom.position = m;
        else
            _transfrom.localPosition = m;


        time += Time.deltaTime;
    }
}
