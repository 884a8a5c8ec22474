/*
 * Shows the serialized child object when the owning Agent's blackboard raises an EarlyWarning
 * action whose nodeName equals this object's name, and hides it again EarlyWarningTime seconds
 * later through Invoke. The handler is attached in Start to the first Agent found upward and
 * detached in OnDestroy.
 */
using UnityEngine;

public class EarlyWarningNode : MonoBehaviour {

    [SerializeField]
    private GameObject earlyWarningNode;
    private Agent Owner;

    private void Start()
    {
        Owner = UnGfx.GetFirstComponentUpward<Agent>(gameObject);
        Owner.BlackBoard.ActionHandler += HandleAction;
    }

    private void HandleAction(AgentAction action)
    {
        if (action.Type == AgentActionFactory.Type.EarlyWarning)
        {
            var tmpAction = action as AgentActionEarlyWarning;
            if (tmpAction.nodeName.Equals(name))
            {
                earlyWarningNode.gameObject.SetActive(true);
                Invoke("InvokeAfter", tmpAction.EarlyWarningTime);
            }
        }
    }

    private void OnDestroy()
    {
        if (Owner != null)
            Owner.BlackBoard.ActionHandler -= HandleAction;
    }

    private void InvokeAfter()
    {
        earlyWarningNode.gameObject.SetActive(false);
    }
}
