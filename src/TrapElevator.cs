/*
 * Moves an elevator platform in two stages, first from its position to pos2 and then to pos3, once
 * all enemies in the level are dead and the hero is on it. Movement starts either when a
 * batch-over message arrives with the hero inside the collider bounds, or when the hero enters the
 * trigger. Both paths set up the same 2 s tween with a 1 s delay and show the door. TweenFinish
 * snaps the platform to the stop it reached and advances Step; once Step reaches 2, no more moves
 * start.
 */
using UnityEngine;

public class TrapElevator : MonoBehaviour
{
    /// <summary>
    /// Step counts completed moves: 0 at the start, 1 at pos2 and 2 at pos3.
    /// </summary>
    int Step;
    TweenPosition tween;
    /// <summary>
    /// isTrigger stops the trigger path from starting a second move while a tween runs.
    /// </summary>
    bool isTrigger;
    public Collider Coller;
    public Transform door;

    Vector3 pos2 = new Vector3(-16.110f, 10.24f, -19.70f);
    Vector3 pos3 = new Vector3(-16.110f, 20.23f, -19.70f);

    private void Awake()
    {
        // Registered in Awake and removed in OnDestroy, so the handler lives exactly as long as
        // this object.
        Messenger.AddListener<int, int>("MSG_LEVEL_BATCH_OVER", BacthOver);
        tween = GetComponent<TweenPosition>();
        Coller = GetComponent<BoxCollider>();
        door = transform.Find("door");
        Debug.Log(door.transform.name);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<int, int>("MSG_LEVEL_BATCH_OVER", BacthOver);
    }

    private void BacthOver(int key1, int key2)
    {
        LevelSys levelSys = LevelSys.Instance;
        bool b = levelSys.IsAllEnemyDied();
        if (b)
        {
            Vector3 begin = Vector3.one;
            Vector3 to = Vector3.one;
            if (Step == 0)
            {
                begin = transform.position;
                to = pos2;
            }
            else if (Step == 1)
            {
                // Snapping to pos2 first makes the second stage start from the exact stop.
                transform.position = pos2;
                begin = pos2;
                to = pos3;
            }

            if (Step < 2)
            {
                // The message carries no collider, so the hero is tested by whether its position
                // lies inside the collider's world bounds.
                if (Coller.bounds.Contains(LevelSys.Instance.GetHero().transform.position))
                {
                    isTrigger = true;
                    tween.from = begin;
                    tween.to = to;
                    tween.duration = 2;
                    tween.delay = 1;
                    tween.SetOnFinished(TweenFinish);
                    tween.enabled = true;
                    tween.PlayForward();
                    door.gameObject.SetActive(true);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (LevelSys.Instance.IsAllEnemyDied())
        {
            if (!isTrigger && Step < 2 && IsHeroEnter(other))
            {
                isTrigger = true;
                tween.enabled = true;
                if (Step == 0)
                {
                    tween.from = transform.position;
                    tween.to = pos2;
                }
                else
                {
                    tween.from = pos2;
                    tween.to = pos3;
                }

                tween.duration = 2;
                tween.delay = 1;
                tween.SetOnFinished(TweenFinish);
                tween.PlayForward();
                door.gameObject.SetActive(true);
            }
        }
    }

    void TweenFinish()
    {
        // Resetting and disabling the tween readies it for the next stage's from and to.
        tween.ResetToBeginning();
        tween.enabled = false;
        isTrigger = false;
        Step++;
        // Step has already been incremented here: 1 snaps to pos2, and 2 or more snaps to pos3.
        if (Step == 1)
        {
            transform.position = pos2;
        }
        else
        {
            transform.position = pos3;
        }
    }

    public bool IsHeroEnter(Collider other)
    {
        Agent agent = other.gameObject.GetComponent<Agent>();
        // Only the locally owned agent counts as the hero, and its Agent component must be on the
        // collider's own object.
        if (agent && agent.IsOwner)
        {
            return true;
        }

        return false;
    }
}
