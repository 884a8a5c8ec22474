/*
 * Builds a test scene at Start. It spawns the ground, a player Agent marked as owner with test
 * role data and very high health, and one NPC registered as an enemy, then places both at fixed
 * positions. Each agent gets its blackboard data before it is activated and sent the Activate
 * message. Two coroutines steer an NPC toward a fixed point, and a delayed coroutine resets the
 * frame-rate cap.
 */
using UnityEngine;
using System.Collections;

public class Creator : MonoBehaviour
{
    public GameObject obj;
    public GameObject obj1;
    public GameObject npc1;
    Agent player;   
    Agent npcAgent;   

    void Start()
    {
        // 这里创建地面
        GameObject go1 = (GameObject)GameObject.Instantiate(obj1);
        go1.SetActive(true);

        GameObject b = (GameObject)GameObject.Instantiate(obj);

        player = b.GetComponent<Agent>();
        player.IsOwner = true;
        player.BlackBoard.Health = 1000000000.0f;
        player.BlackBoard.ModelData = RoleAttr.CreateTest(true); 
        LevelSys.Instance.SetCurOwner(player);
        b.SetActive(true);

        // SendMessage calls a method named Activate on every component of this object.
        b.SendMessage("Activate");

        b.transform.position = new Vector3(3.0f, 0.0f, 10.0f);
        b.transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);

        // The loop bound sets how many NPCs spawn; all of them share one position and rotation.
        for (int i = 0; i < 1; ++i )
        {
            b = CreateNPC();
            b.transform.position = new Vector3(15.2f, -2.2f, -11.2f);
            b.transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
        } 

        StartCoroutine(CloseUI(player));
    }

    private GameObject CreateNPC()
    {
        GameObject go = null; 
        {
            go = (GameObject)GameObject.Instantiate(npc1);
            npcAgent = go.GetComponent<Agent>();
            npcAgent.IsOwner = false;
            npcAgent.BlackBoard.ModelData = RoleAttr.CreateTest(false); 
            go.SetActive(true);
            go.SendMessage("Activate");

            // Agent 死亡时会删除数组对象。如果不清数组对象 这里返回null会有问题。
            if (GameZone.Instance)
                GameZone.Instance.Enemies.Add(npcAgent);
        }
        return go;
    }

    /// <summary>
    /// After a one-second wait, sets the target node to a fixed point at the agent's own height.
    /// While the navmesh agent reports under 0.3 remaining, it pushes forward at speed 4 and clears
    /// AtTargetPos each frame.
    /// </summary>
    IEnumerator TestNPC(AgentHuman human)
    {
        yield return new WaitForSeconds(1.0f);

        Vector3 target = new Vector3(3.0f, 0.0f, 10.0f);
        target.y = human.Position.y;

        human.WorldState.SetProperty(PropertyKey.TargetNode, target);
        human.BlackBoard.Desires.MoveSpeedModifier = 1.0f;

        // 这里的目标位置最好是计算的路径点
        while (human.NavMeshAgent.remainingDistance < 0.3f)
        {
            human.BlackBoard.Desires.MoveDirection = human.Forward;
            human.BlackBoard.Speed = 4;
            human.WorldState.SetProperty(PropertyKey.AtTargetPos, false); 
            yield return null;
        }
    }

    /// <summary>
    /// Same steps as TestNPC, with a different target and a single-frame wait instead of one
    /// second.
    /// </summary>
    IEnumerator TestNPC2(AgentHuman human)
    {
        yield return null;

        Vector3 target = new Vector3(3.0f, 0.0f, 0.0f);
        target.y = human.Position.y;

        human.WorldState.SetProperty(PropertyKey.TargetNode, target);
        human.BlackBoard.Desires.MoveSpeedModifier = 1.0f;

        // 这里的目标位置最好是计算的路径点
        while (human.NavMeshAgent.remainingDistance < 0.3f)
        {
            human.BlackBoard.Desires.MoveDirection = human.Forward;
            human.BlackBoard.Speed = 4;
            human.WorldState.SetProperty(PropertyKey.AtTargetPos, false);
            yield return null;
        }
    }

    private IEnumerator CloseUI(Agent human)
    {
        yield return new WaitForSeconds(0.5f);

        // A target frame rate of -1 lets Unity use the platform default instead of a fixed cap; it
        // is applied half a second after start.
        Application.targetFrameRate = -1; 
    }
}
