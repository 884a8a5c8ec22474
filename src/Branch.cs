/*
 * Shows a warning object for a set time: Show plays the boss warning sound, activates the object
 * and starts a coroutine that waits time seconds, calls every Finish handler and deactivates the
 * object.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Branch : MonoBehaviour
{
    public delegate void UIBranch();

    /// <summary>
    /// Static, so handlers are shared by every Branch instance and stay subscribed between shows.
    /// </summary>
    private static Branch.UIBranch px;
    public float time = 2f;

    public static event Branch.UIBranch Finish
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            Branch.px += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            Branch.px -= value;
        }
    }

    public void Show()
    {
        if (base.gameObject.activeSelf)
        {
            return;
        }
        this.time = 2f;
        this.ShowBranchInfo();
    }

    private void ShowBranchInfo()
    {
        SoundMgr.Instance.PlayClip("BOSS_warning");
        base.gameObject.SetActive(true);
        // Started after SetActive(true), because Unity cannot start a coroutine on an inactive
        // object.
        base.StartCoroutine(this.ShowTime());
    }

    private IEnumerator ShowTime()
    {
        yield return new WaitForSeconds(this.time);
        if (Branch.px != null)
        {
            Branch.px();
        }
        base.gameObject.SetActive(false);
        yield break;
    }

    private void Awake()
    {
    }
}
