/*
 * Shows a tip whose background widens to fit long text; ReStart removes the tip from UIManager's
 * list and adds it back.
 */
using UnityEngine;

public class UITip : UIBase
{

    private UISprite tipBg = null;
    private UILabel tipLabel = null;

    private void Awake()
    {
        base.Awake();
        InitComp();
    }

    private void InitComp()
    {
        tipBg = transform.Find("show").GetComponent<UISprite>();
        tipLabel = transform.Find("show/Label").GetComponent<UILabel>();

    }

    public void InitTip(string tipContent)
    {
        tipLabel.text = tipContent;
        // With a label width of 400 the background becomes 440 wide; at 356 or less the background
        // keeps its size.
        if (tipLabel.width > 356)
        {
            tipBg.SetDimensions(tipLabel.width + 40, tipBg.height);
        }
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    public void ReStart()
    {
        UIManager.Instance.RemoveFromList(this);
        UIManager.Instance.AddToList(this);
    }
}
