/*
 * Completion banner. Show scales it from zero to full size over one second. FadeMe tweens the
 * label and both sprites to zero alpha and calls Hide when the hook sprite's tween completes. Hide
 * resets all three to full alpha, so the next Show starts opaque.
 */
using DG.Tweening;
using UnityEngine;

public class UITargetFinish : MonoBehaviour
{
    public UILabel lblDes;
    public UISprite sprBg;
    public UISprite sprHook;
    public UIPanel panel;

    private void Awake()
    {
        lblDes = transform.Find("lblDes").GetComponent<UILabel>();
        sprBg = transform.Find("sprBg").GetComponent<UISprite>();
        sprHook = transform.Find("sprHook").GetComponent<UISprite>();
        panel = gameObject.GetComponent<UIPanel>();
    }

    public void Show()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 1);

        if (panel == null)
        {
            panel = gameObject.GetComponent<UIPanel>();
        }
        panel.Show();
    }

    public void Hide()
    {
        panel.Hide();
        // Alpha is restored after hiding, so a banner faded by FadeMe is opaque again when shown
        // next.
        lblDes.alpha = 1;
        sprBg.alpha = 1;
        sprHook.alpha = 1;

        transform.DOKill();
    }

    public void FadeMe(float tweenTime)
    {
        DOTween.To(() => { return lblDes.alpha; }, (x) => { lblDes.alpha = x; }, 0, tweenTime);
        DOTween.To(() => { return sprBg.alpha; }, (x) => { sprBg.alpha = x; }, 0, tweenTime);
        DOTween.To(() => { return sprHook.alpha; }, (x) => { sprHook.alpha = x; }, 0, tweenTime).OnComplete(()=> 
        {
            Hide();
        }); 
    }

    public void ShowFrame(bool isShow)
    {
        sprBg.gameObject.SetActive(isShow);
        sprHook.gameObject.SetActive(isShow);
    }

    public void SetContent(string content)
    {
        lblDes.text = content;
    }
}
