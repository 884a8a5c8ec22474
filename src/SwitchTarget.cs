/*
 * Completes on the first entry of any collider by sending the begin and end notifications back to
 * back, marking the switch finished and disabling itself.
 */
using UnityEngine;

public class SwitchTarget : BaseSwitch
{

    public override void Initilize()
    {
        base.Initilize();
        SetFinish(false);
    }

    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        BeginToNotify();
        EndToNotify();
        SetFinish(true);
        gameObject.SetActive(false);
    }
}
