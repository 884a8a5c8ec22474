/*
 * Base for one input consumer. InputManager reads CaptureInput to decide whether the controller
 * gets events through Process. Once per Update, the manager copies CaptureInput into IsActive, and
 * a change there fires OnActivate or OnDeactivate. Both setters flush pending input through the
 * manager before they change state, so a change never carries half-read input across.
 */
using UnityEngine;

public abstract class InputController
{
    #region 核心属性


 
    private bool captureInput;
    public bool CaptureInput
    {
        get
        {
            return captureInput;
        }
        set
        {
            if (captureInput == value)
            {
                return;
            }
            // Flushing only on a real change keeps repeated assignments of the same value from
            // discarding input.
            mgr.FlushInput();
            captureInput = value;
        }
    }

    private bool isActive;
    public bool IsActive
    {
        get
        {
            return isActive;
        }
        set
        {
            if (isActive == value)
            {
                return;
            }
            // The flush runs before the flag and the hook, so OnActivate and OnDeactivate start
            // with no stale input.
            mgr.FlushInput();
            isActive = value;
            if (isActive)
            {
                OnActivate();
            }
            else
            {
                OnDeactivate();
            }
        }
    }

    #endregion



    #region Input


    protected abstract void OnActivate();
    protected abstract void OnDeactivate();

    /// <summary>
    /// Returns true when the controller consumed the event. InputManager.Process then stops passing
    /// it on.
    /// </summary>
    public bool Process(ref IInputEvent ev)
    {
        return OnProcess(ref ev);
    }

    protected abstract bool OnProcess(ref IInputEvent evt);

    #endregion

    #region 管理
    /// <summary>
    /// Both setters dereference this field when their value changes, so it must be set before
    /// either is first toggled.
    /// </summary>
    protected InputManager mgr;
    #endregion

}
