/*
 * Shows a roll effect object for about half a second each time the owning Agent sends a Roll
 * action through its blackboard. Start finds that Agent up the hierarchy, and OnDestroy
 * unsubscribes the handler.
 */
using UnityEngine;

public class RollEffectTemp : MonoBehaviour 
{
	[SerializeField]
	GameObject rollEfx;

	Agent Owner;
	// Use this for initialization
	void Start () 
	{
		Owner = UnGfx.GetFirstComponentUpward<Agent>(this.gameObject);
		Owner.BlackBoard.ActionHandler += HandleAction;
	}

	void OnDestroy ()
	{
		if(Owner != null)
			Owner.BlackBoard.ActionHandler -= HandleAction;
	}

	void HandleAction(AgentAction action)
	{
		if(action.Type == AgentActionFactory.Type.Roll)
		{
			if(rollEfx != null)
			{
				rollEfx.SetActive(true);
				// A timer hides the effect again, and a roll within that time activates it and
				// schedules another hide.
				Timer.Instance.Add(0.5f, 0, () => {
					rollEfx.SetActive(false);
				});
			}
		}
	}
}
