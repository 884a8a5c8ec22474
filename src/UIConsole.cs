/*
 * Console panel that forwards entered text to subscribers and switches between a scrolling log and
 * a watch-variables view. Subscribers attach through events whose add and remove edit private
 * delegates that start as empty lambdas, so those delegates are invoked without null checks.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UIPanel))]
public class UIConsole : MonoBehaviour
{
    public UITable uiTable;
    public UILabel watchTitle;
    public UILabel varsLabel;
    public UIInput input;
    public UIFastLabel fastLabel;

    public int backWidth = 0;

    private string inputString = string.Empty;    


    private bool beClose = false;
    private bool beWatch = false;

    public System.Action OnUIClosed = () =>
    {
    };

    private System.Action<string> InputText = (string a) =>
    {
    };

    public event System.Action<string> OnInputEvent
    {
        add { InputText += value; }
        remove { InputText -= value; }
    }

    private System.Action Clear_Call = () =>
    {
    };

    public event System.Action OnClear
    {
        add { Clear_Call += value; }
        remove { Clear_Call -= value; }
    }

    private System.Action Watch_Call = () =>
    {
    };

    public event System.Action OnWatchEvent
    {
        add { Watch_Call += value; }
        remove { Watch_Call -= value; }
    }

    // Use this for initialization
    void Start()
    {
        Vector3 pos = this.transform.localPosition;
        // Integer arithmetic throughout: at 1920x1080, 1920*640/2160 truncates to 568, giving x =
        // -568 + 221 = -347.
        pos.x = -Screen.width * 640 / (2 * Screen.height) + 221;
        this.transform.localPosition = pos;
    }

    public void ShowText(bool flag)
    {
        this.fastLabel.ShowText(flag);
    }

    public void Clear()
    {
        this.fastLabel.ClearLog();
        Clear_Call();
    }

    public void Close()
    {
        // beClose makes OnUIClosed fire only once, even if Close is called again before the object
        // is destroyed.
        if (beClose == false)
        {
            beClose = true;

            OnUIClosed();

            this.gameObject.SetActive(false);

            GameObject.Destroy(this.gameObject);
        }
    }

    public void OnEnter()
    {
        inputString = input.value;

        // Empty input is ignored, and nothing is sent to subscribers.
        if (string.IsNullOrEmpty(inputString))
        {
            return;
        }

        InputText(inputString);

        // In watch mode the watched values are refreshed after each command, and then the table is
        // repositioned.
        if (beWatch)
        {
            Watch_Call();
            this.uiTable.Reposition();
        }
    }

    public void OnWatch()
    {
        // The title is set to the name of the other mode, the one the next OnWatch call switches
        // to.
        if (beWatch)
        {
            beWatch = false;
            this.varsLabel.gameObject.SetActive(false);
            this.fastLabel.label.gameObject.SetActive(true);
            this.watchTitle.text = "WatchVars";
        }
        else
        {
            beWatch = true;
            this.watchTitle.text = "Console";
            this.fastLabel.label.gameObject.SetActive(false);
            this.varsLabel.gameObject.SetActive(true);
            Watch_Call();
            this.uiTable.Reposition();
        }
    }
}
