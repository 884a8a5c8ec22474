/*
 * Map choice entry driven by its own UIToggle. When checked, it clears the name, hides the
 * background and shows the selection sprite; when unchecked, it restores them. title is captured
 * from the label in Awake so the name can be restored after being cleared.
 */
using UnityEngine;

public class UIPVPMapItem : MonoBehaviour {

    public UIToggle tglSelf;

    private UISprite sprBg;
    private UILabel lblMapName;

    private Transform caechTr;

    private GameObject goSelect;

    public string title;

    private void Awake()
    {
        caechTr = transform;
        tglSelf = caechTr.GetComponent<UIToggle>();
        sprBg = caechTr.GetComponent<UISprite>();
        lblMapName = caechTr.Find("lblMapName").GetComponent<UILabel>();
        goSelect = caechTr.Find("sprSelect").gameObject;
        title = lblMapName.text;
    }

    void ShowDefault()
    {
        lblMapName.text = title;
        sprBg.enabled = true;
        goSelect.SetActive(false);
    }

    void HideDefault()
    {
        lblMapName.text = string.Empty;
        sprBg.enabled = false;
        goSelect.SetActive(true);
    }

    /// <summary>
    /// Reads the current tglSelf.value, so call it after the toggle has changed.
    /// </summary>
    public void BindToToggleFunction()
    {
        if(tglSelf.value)
        {
            HideDefault();
        }
        else
        {
            ShowDefault();
        }
    }
}
