/*
 * Flashes the object's MeshRenderer red whenever the agent's blackboard raises an Injury action,
 * and sets it back to white after m_fModifyLastTime (0.1 s). Update checks the elapsed time each
 * frame.
 */
using System;
using UnityEngine;


public class ComponentDianxiang : MonoBehaviour
{
    private MeshRenderer render;

    private void Awake()
    {
        Owner = GetComponent<Agent>();
        render = GetComponent<MeshRenderer>();
    }

    private void Start()
    {
        // Subscribes in Start, after Awake has found the Agent.
        Owner.BlackBoard.ActionHandler += HandleAction;
    }

    private void HandleAction(AgentAction a)
    {
        if (a.Type == AgentActionFactory.Type.Injury)
        {
            OpenModifyParam();
        }
        
    }

    private void Update()
    {
        UpdateModify();
    }

    protected Agent Owner
    {
        get;
        private set;
    }


    private bool m_bModifyParam;

    public void OpenModifyParam()
    {
        // Restarting the timer before the early return lets repeated hits extend the flash.
        m_fBeginTime = Time.time;
        if (m_bModifyParam)
            return;
        // Accessing .material gives this renderer its own material instance, so only this object
        // turns red.
        if(render!=null)
            render.material.color = Color.red;
        m_bModifyParam = true;
    }

    private float m_fBeginTime;
    private float m_fModifyLastTime = 0.1f;

    private void CloseModify()
    {
        m_bModifyParam = false;
        if (render != null)
            render.material.color = Color.white;
    }

    private void UpdateModify()
    {
        if (!m_bModifyParam)
            return;
        float fDeltaTime = Time.time - m_fBeginTime;
        // Rate above 1 means more than 0.1 s has passed since the last hit.
        float fRate = fDeltaTime/m_fModifyLastTime;
        if (fRate > 1)
        {
            CloseModify();
        }
    }
}
