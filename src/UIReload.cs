using UnityEngine;

/// <summary>
/// The battle screen's reload bar: it fills while the weapon reloads.
/// </summary>
public class UIReload : MonoBehaviour
{
    public UISprite bar;

    /// <summary>
    /// left of total seconds remain; shows the bar filled by the part done.
    /// </summary>
    public void UpdatePro(float left, float total)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        if (bar != null)
        {
            bar.fillAmount = total > 0f ? Mathf.Clamp01(1f - left / total) : 1f;
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
