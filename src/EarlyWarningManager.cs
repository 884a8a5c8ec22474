/*
 * Shows pooled warning markers when MSG_EARLYWARNING messages arrive and hides them when their
 * time runs out. Awake makes one pool per entry of earlyWarningEfxs, keyed by list index, and puts
 * the serialized object itself in as the first pooled node. HandleEarlyWarning takes a node from
 * the pool for the action's warning type, or clones the template, then places, orients, scales and
 * times it and adds it to currUsed. Update returns each node whose end time has passed to its
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class EarlyWarningManager : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> earlyWarningEfxs;
    /// <summary>
    /// Idle nodes for each warning type. The key is the index in earlyWarningEfxs, which is also
    /// the integer value of the action's EarlyWarningType.
    /// </summary>
    private Dictionary<int, List<EarlyWarningNode>> EfxCache;
    /// <summary>
    /// Scratch list for Update, emptied at the end of every frame.
    /// </summary>
    private List<EarlyWarningNode> tmpRecover;
    private List<EarlyWarningNode> currUsed;

    private void Awake()
    {
        EfxCache = new Dictionary<int, List<EarlyWarningNode>>();

        for (int i = 0; i < earlyWarningEfxs.Count; i++)
        {
            List<EarlyWarningNode> tmpList = new List<EarlyWarningNode>();

            EarlyWarningNode tmpNode = new EarlyWarningNode();
            tmpNode.GameObject = earlyWarningEfxs[i];
            tmpNode.pool = i;
            tmpNode.endTime = 0;

            tmpList.Add(tmpNode);
            EfxCache[i] = tmpList;
        }

        currUsed = new List<EarlyWarningNode>();
        tmpRecover = new List<EarlyWarningNode>();

        Messenger.AddListener<AgentActionEarlyWarning>("MSG_EARLYWARNING", HandleEarlyWarning);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<AgentActionEarlyWarning>("MSG_EARLYWARNING", HandleEarlyWarning);
    }

    static bool isPlay;
    private void HandleEarlyWarning(AgentActionEarlyWarning action)
    {
        int index = (int)action.EarlyWarningType;
        if (index < earlyWarningEfxs.Count)
        {
            List<EarlyWarningNode> tmpList = EfxCache[index];
            EarlyWarningNode tmpNode = null;
            if (tmpList.Count > 0)
            {
                tmpNode = tmpList[0];
                tmpList.RemoveAt(0);
            }
            else
            {
                // The clone gets the template's parent, so every instance of a type sits under the
                // same parent.
                GameObject go = GameObject.Instantiate(earlyWarningEfxs[index]);
                go.transform.SetParent(earlyWarningEfxs[index].transform.parent);
                tmpNode = new EarlyWarningNode();
                tmpNode.pool = index;
                tmpNode.GameObject = go;
            }
            tmpNode.Active();
            tmpNode.GameObject.transform.position = action.EarlyWarningPoint;
            // The direction is flattened onto the horizontal plane, so the marker lies level
            // whatever the pitch of the incoming direction.
            tmpNode.GameObject.transform.forward =Vector3.ProjectOnPlane(action.EarlyWarningDir, Vector3.up);

            tmpNode.warningTime = action.EarlyWarningTime;
            // The end time is in level time. For example, a warning raised at 10.0 s with
            // EarlyWarningTime 1.5 ends at 11.5, and the first Update at or after 11.5 recycles
            // it.
            tmpNode.endTime = Time.timeSinceLevelLoad + action.EarlyWarningTime;

            float y = tmpNode.GameObject.transform.localScale.y;
            tmpNode.GameObject.transform.localScale = new Vector3(action.EarlyWarningRadiusX, y, action.EarlyWarningRadiusZ);
            currUsed.Add(tmpNode);
        }
    }

    private void Update()
    {
        for (int i = 0; i < currUsed.Count; i++)
        {
            if (Time.timeSinceLevelLoad >= currUsed[i].endTime)
            {
                currUsed[i].Deactive();
                tmpRecover.Add(currUsed[i]);
            }
        }

        // Recycling happens in a second pass because removing from currUsed inside the first index
        // loop would skip the element after each removal.
        for (int i = 0; i < tmpRecover.Count; i++)
        {
            List<EarlyWarningNode> list = null;
            if (EfxCache.TryGetValue(tmpRecover[i].pool, out list))
            {
                list.Add(tmpRecover[i]);
            }
            currUsed.Remove(tmpRecover[i]);
        }

        tmpRecover.Clear();
    }

    /// <summary>
    /// A private node record, separate from the top-level EarlyWarningNode component; pool holds
    /// the cache key the node goes back to.
    /// </summary>
    private class EarlyWarningNode
    {
        public int pool;
        public GameObject GameObject;
        public float endTime;
        public float warningTime;
        public float lenght;

        public void Active()
        {
            GameObject.SetActive(true);
        }

        public void Deactive()
        {
            GameObject.SetActive(false);
            endTime = 0;
        }
    }
}
