/*
 * Guide step for shooting an enemy. It swaps the rocker handler for a filter that passes only
 * "Fire" input. For maskType 1 it lifts the fire button above the mask. It places a rotated fire
 * effect on the button and listens for MSG_ENEMY_DEATH. The first death runs the post-action and
 * finishes the sub-step. FreeAction restores the handler, removes the listener, hides the effect
 * and returns the button to its parent.
 */
using UnityEngine;


public class KillAction : GuideBaseAction
{
    private GameObject shootObject;
    private GameObject parent;
    private GameObject fire;
    public override void InitGuideAttr(GuideAttr attr)
    {
        guideAttr = attr;
    }
    public static void FireDectOnRockerEvent(Rocker.RockerData data)
    {
        // Only Fire events reach the player controls, so move and look input are dropped during
        // this step.
        if (data.name.Equals("Fire"))
        {
            PlayerControlsMobile.OnRockerEvent(data);
        }
    }

    public override void PerformAction(string param)
    {
        base.PerformAction(param);
        shootObject = GameObject.Find("Client/UI Root/Battle/RockerFire");
        parent = shootObject.transform.parent.transform.gameObject;
        // The normal handler is removed before the filter is added, so each event goes through the
        // filter alone.
        Rocker.RockerEvent -= PlayerControlsMobile.OnRockerEvent;
        Rocker.RockerEvent += FireDectOnRockerEvent;
        int type = guideAttr.maskType;
        if (type == 1)
        {
            GameObject whiteBgObject = GameObject.Find("Client/UI Root/Guide/bg");
            shootObject.transform.parent = whiteBgObject.transform;
            shootObject.SetActive(false);
            shootObject.SetActive(true);
            whiteBgObject.SetActive(true);
        }
      

        fire = GameObject.Find("Client/UI Root/Guide/ef_dianji_kaihuo");
        fire.transform.parent = shootObject.transform.parent;
        fire.transform.localPosition = shootObject.transform.localPosition;
        // The full angle is used as the z rotation here.
        float rotate_z = float.Parse(guideAttr.angle.ToString());
        Quaternion q = new Quaternion();
        q.eulerAngles = new Vector3(0f, 0f, rotate_z);
        fire.transform.localRotation = q;
        fire.SetActive(true);
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", KillEnemy);
    }

    private void KillEnemy(Agent target, AgentActionDeath deathInfo)
    {
        GuideActionMgr.Instance.DealPostAction(guideAttr);
        // The listener is removed on the first death, so later deaths do not finish the step
        // again.
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", KillEnemy);
        GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
    }

    public override void FreeAction()
    {
        base.FreeAction();
        Rocker.RockerEvent += PlayerControlsMobile.OnRockerEvent;
        Rocker.RockerEvent -= FireDectOnRockerEvent;
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", KillEnemy);
        int type = guideAttr.maskType;
        fire.SetActive(false);
        // The button is put back only in the masked case, matching where it was moved.
        if (type == 1)
        {
            shootObject.transform.parent = parent.transform;
        }
    }
}
