/*
 * Runs skills for the Agent on the same GameObject. It receives release-skill actions from the
 * blackboard, picks a graph for the requested id and executes it, and each frame reports
 * completion and cast-animation end back to the action. Graphs are pooled per id in skillCache.
 * Default graphs from the model data load asynchronously at Start and serve as templates when a
 * pool is empty. Finished graphs go back to their pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Skill;

public class SkillLauncher : MonoBehaviour
{
    public delegate void OnUpdateCall();
    public OnUpdateCall OnUpdate;
    public Agent Owner { get; private set; }
    [UnityEngine.SerializeField]
    [UnityEngine.HideInInspector]
    public SkillShareAttr SharedAttr;
    /// <summary>
    /// Template per default id, cloned when that id's pool is empty.
    /// </summary>
    Dictionary<int, SkillNodeGraph> DefaultSkillGraphs;
    Dictionary<AgentActionReleaseSkill, SkillNodeGraph> skills;
    List<AgentActionReleaseSkill> needRemoveSkillList;
    Dictionary<int, List<SkillNodeGraph>> skillCache;

    //AI系统
    [SerializeField]
    SkillsAIGraph skillAIGraph = null;

    void Awake()
    {
        Owner = GetComponent<Agent>();
        Owner.BlackBoard.ActionHandler += this.HandleAction;
        InitDefault();
        skills = new Dictionary<AgentActionReleaseSkill, SkillNodeGraph>();
        skillCache = new Dictionary<int, List<SkillNodeGraph>>();
        needRemoveSkillList = new List<AgentActionReleaseSkill>();
        DefaultSkillGraphs = new Dictionary<int, SkillNodeGraph>();
    }

    void Start()
    {
        Client.StartMonoCoroutine(this.LoadSkillRes());
    }

    IEnumerator LoadSkillRes()
    {
        if (Owner.BlackBoard.ModelData == null)
        {
            yield break;
        }
        var e = Owner.BlackBoard.ModelData.defaultSkills.GetEnumerator();
        while (e.MoveNext())
        {
            var kv = e.Current;
            var data = kv.Value;
            // Graphs load one at a time, polling each frame until ready; a release before its
            // graph has loaded falls through to the other lookups.
            ResourceRequest req = Resources.LoadAsync<SkillNodeGraph>("ConfigSkill/" + data.graphData);
            while (!req.isDone)
            {
                yield return 0;
            }
            SkillNodeGraph skill = req.asset as SkillNodeGraph;
            List<SkillNodeGraph> skillGraphs = null;
            if(!skillCache.TryGetValue(kv.Key,out skillGraphs))
            {
                skillGraphs = new List<SkillNodeGraph>();
                skillCache[kv.Key] = skillGraphs;
            }
            // The same asset object is both the first pooled graph and the template for later
            // clones.
            skill.SkillConfig = data;
            skillGraphs.Add(skill);
            DefaultSkillGraphs[kv.Key] = skill;
            yield return 0;
        }
    }

    void InitDefault()
    {
        SharedAttr.InitDefault();
    }

    void HandleAction(AgentAction action)
    {
        if(action.Type == AgentActionFactory.Type.ReleaseSkill)
        {
            AgentActionReleaseSkill releaseSkill = action as AgentActionReleaseSkill;
            this.ReleaseSkill(releaseSkill);
        }
    }

    void Update()
    {
        // Target is null for a static method, so only instance-method callbacks run.
        if(OnUpdate != null && OnUpdate.Target != null)
        {
            OnUpdate();
        }
        if (skills.Count > 0)
        {
            var e = skills.GetEnumerator();
            while(e.MoveNext())
            {
                var kv = e.Current;
                // Finished skills are collected and removed after the loop, because the dictionary
                // cannot change while it is being enumerated.
                if (kv.Value.IsComplete())
                {
                    kv.Key.SetSuccess();
                    needRemoveSkillList.Add(kv.Key);
                }
                // The action can learn its cast animation ended before the whole graph completes.
                if (kv.Value.IsCastAniEnd())
                {
                    kv.Key.IsCastAnimationEnd = true;
                }
            }
        }
        for (int i = 0; i < needRemoveSkillList.Count; i++)
        {
            int id = needRemoveSkillList[i].SkillId;
            List<SkillNodeGraph> skillGraphs = null;
            if(!skillCache.TryGetValue(id,out skillGraphs))
            {
                skillGraphs = new List<SkillNodeGraph>();
                skillCache[id] = skillGraphs;
            }
            // The graph returns to its id's pool; the Contains check keeps graphs with ids of
            // 10000 or more, which never left the pool, from being added twice.
            if(!skillGraphs.Contains(skills[needRemoveSkillList[i]]))
            {
                skillGraphs.Add(skills[needRemoveSkillList[i]]);
            }
            skills.Remove(needRemoveSkillList[i]);
        }
        needRemoveSkillList.Clear();
    }

    void ReleaseSkill(AgentActionReleaseSkill action)
    {
        int skillId = action.SkillId;
        // With auto-release the AI graph's choice replaces the action's id.
        if(action.AutoRelease && skillAIGraph != null)
        {
            int autoSkillId = skillAIGraph.Execute(this);
            skillId = autoSkillId;
        }

        // Id 0 means no skill runs; the action is just marked past its cast animation.
        if(skillId == 0)
        {
            action.IsCastAnimationEnd = true;
            return;
        }
        List<SkillNodeGraph> skillGraphs = null;
        if(skillCache.TryGetValue(skillId,out skillGraphs) && skillGraphs != null && skillGraphs.Count > 0)
        {
            skills[action] = skillGraphs[0];
            skills[action].Execute(this);
            // Ids below 10000 leave the pool while running, so concurrent casts each need their
            // own instance; higher ids stay in the pool and share one graph object.
            if (skillId < 10000)
            {
                skillGraphs.RemoveAt(0);
            }
        }
        else
        {
            SkillNodeGraph skillGraph = null;
            if (DefaultSkillGraphs.TryGetValue(skillId,out skillGraph))
            {
                // With the pool empty, a clone of the template gets the model's config and joins
                // the pool when it completes.
                SkillNodeGraph newSkillGraph = GameObject.Instantiate(skillGraph);
                newSkillGraph.SkillConfig =  Owner.BlackBoard.ModelData.defaultSkills[skillId];
                skills[action] = newSkillGraph;
                skills[action].Execute(this);
            }
            else
            {
                // For ids not in the model data, the graph is loaded by name from the config
                // table; ids below 10000 join the pool only after completing.
                SkillData data = ConfigDataHelper.GetConfigDataById<SkillData>(SkillItem.tableName, skillId);
                if (data != null)
                {
                    SkillNodeGraph tempSkillGraph = Resources.Load<SkillNodeGraph>("ConfigSkill/" + data.graphData);
                    if (tempSkillGraph != null)
                    {
                        tempSkillGraph.SkillConfig = data;
                        skills[action] = tempSkillGraph;
                        skills[action].Execute(this);
                        if(skillId >= 10000)
                        {
                            skillGraphs = new List<SkillNodeGraph>();
                            skillGraphs.Add(tempSkillGraph);
                            skillCache[skillId] = skillGraphs;
                        }
                    }
                }
            }
        }
    }
}
