/*
 * Broadcasts an enter or leave message when a collider whose Agent is the owner enters or exits
 * this trigger, tagging each message with this trigger's id. A disable while occupied sends one
 * last leave message, so the enter is not left without a matching leave.
 */
using UnityEngine;

public class EarlyWarningTrigger : MonoBehaviour
{
    private static int EarlyWarningID;

    [System.NonSerialized]
    private bool isEnter;

    private int id;

    void OnEnable()
    {
        isEnter = false;
        // The static counter is shared by all instances, so each enable takes the next number: two
        // triggers enabled in turn get 1 and 2, and re-enabling the first gives it 3.
        EarlyWarningID++;
        id = EarlyWarningID;
    }

    void OnDisable()
    {
        // Sends the leave message only when an enter was reported and no exit has matched it yet.
        if (isEnter)
        {
            Messenger.Broadcast<bool, int>("MSG_EARLYWARNING_ISENTER",false,id);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Agent agent = other.gameObject.GetComponent<Agent>();
        if (agent && agent.IsOwner)
        {
            isEnter = true;
            Messenger.Broadcast<bool, int>("MSG_EARLYWARNING_ISENTER", true, id); 
        }
    }

    void OnTriggerExit(Collider other)
    {
        Agent agent = other.gameObject.GetComponent<Agent>();
        if (agent && agent.IsOwner)
        {
            isEnter = false;
            Messenger.Broadcast<bool, int>("MSG_EARLYWARNING_ISENTER", false, id);
        }
    }
}
