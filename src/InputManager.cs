/*
 * Coordinates input drivers and controllers. Update first copies each controller's CaptureInput
 * into IsActive, then updates every driver. Process passes an event to capturing controllers in
 * registration order until one of them consumes it. FlushInput clears the drivers and Unity's
 * axes. A flush requested while drivers are updating is deferred until their loop ends.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class InputManager
{
    #region 控制器
    /// <summary>
    /// A null controller returns false. A controller that is already registered returns true
    /// without flushing or being added again.
    /// </summary>
    public bool Register(InputController controller)
    {
        if (controller == null)
        {
            return false;
        }
        if (ctrlList.Contains(controller))
        {
            return true;
        }
        // Flushing before the list grows keeps input that is already buffered from reaching the
        // new controller.
        FlushInput();

        ctrlList.Add(controller);

        return true;
    }

    public bool UnRegister(InputController controller)
    {
        if (controller == null || Instance == null)
        {
            return false;
        }
        FlushInput();

        ctrlList.Remove(controller);

        return true;
    }

    #endregion

    #region 刷新
    public void FlushInput()
    {
        // During the driver loop in Update, the flush is only recorded. Update performs it once
        // all drivers have finished, so no driver is cleared in the middle of the pass.
        if (!processingInput)
        {
            for (int i = 0; i < driverList.Count; i++)
            {
                driverList[i].Flush();
            }

            // Input.ResetInputAxes sets every Unity input axis back to zero for the current frame.
            Input.ResetInputAxes();
        }
        else
        {
            pendingFlushInput = true;
        }
    }
    #endregion
    #region 更新
    public void Update()
    {
        for (int i = 0; i < ctrlList.Count; i++)
        {
            InputController ctrl = ctrlList[i];
            // Assigning IsActive fires OnActivate or OnDeactivate only when the value changes, so
            // controllers whose capture flag stayed the same see no callback.
            ctrl.IsActive = ctrl.CaptureInput;
        }

        processingInput = true;

        for (int i = 0; i < driverList.Count; i++)
        {
            driverList[i].Update();
        }

        processingInput = false;
        if (pendingFlushInput)
        {
            // pendingFlushInput is cleared only after FlushInput runs. processingInput is already
            // false at that point, so this call flushes at once instead of deferring again.
            FlushInput();
            pendingFlushInput = false;
        }
    }
    #endregion
    /// <summary>
    /// Controllers are tried in the order they were registered, and those with CaptureInput off are
    /// skipped.
    /// </summary>
    public void Process(IInputEvent evt)
    {
        for (int i = 0; i < ctrlList.Count; i++)
        {
            InputController c = ctrlList[i];
            if (!c.CaptureInput)
            {
                continue;
            }

            // evt is passed by reference, so a controller can replace the event that later
            // controllers receive.
            if (c.Process(ref evt))
            {
                break;
            }
        }
    }

    private bool processingInput;
    private bool pendingFlushInput;

    private List<InputDriver> driverList = new List<InputDriver>();
    private List<InputController> ctrlList = new List<InputController>();
    public static InputManager Instance;
    #region 管理器

    public InputManager()
    {
        Instance = this;

        for (int i = 0; i < driverList.Count; i++)
        {
            InputDriver d = driverList[i];
            d.Initialize(this);
        }
        // Trims the list's capacity to its current count.
        driverList.Capacity = driverList.Count;
    }

    /// <summary>
    /// Instance is cleared first. The remaining input is then flushed and every driver
    /// deinitialized. driverList is null afterwards, so this manager can't be updated or flushed
    /// again.
    /// </summary>
    public void Dispose()
    {
        Instance = null;
        FlushInput();
        for (int i = 0; i < driverList.Count; i++)
        {
            driverList[i].Deinitialize(this);
        }
        ctrlList.Clear();
        driverList = null;
    }

    #endregion
}
