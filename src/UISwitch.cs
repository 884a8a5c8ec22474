using System;
using UnityEngine;

/// <summary>
/// An on/off switch of a settings screen: a click flips it and reports the new state. The "on"
/// and "off" objects show the state.
/// </summary>
public class UISwitch : MonoBehaviour
{
    public GameObject on;
    public GameObject off;

    protected bool isOn;
    Action<bool> onChange;

    /// <summary>
    /// Shows state and reports the switch's later flips to onChange.
    /// </summary>
    public void SetState(bool state, Action<bool> onChange)
    {
        this.onChange = onChange;
        Show(state);
    }

    protected void Show(bool state)
    {
        isOn = state;
        if (on != null) on.SetActive(state);
        if (off != null) off.SetActive(!state);
    }

    void OnClick()
    {
        Show(!isOn);
        if (onChange != null)
        {
            onChange(isOn);
        }
    }
}
