/*
 * Target tip banner: Awake finds its parts by child name and SetContent fills the label.
 * ShowAnimation shrinks the banner from 1.5 times to normal size over one second with an elastic
 * ease. Hide kills that scale tween before hiding the panel.
 */
using DG.Tweening;
using UnityEngine;

public class UITargetTip : MonoBehaviour
{
    public UILabel lblDes;
    public UISprite sprBg;
    public UISprite sprHead;
    public UIPanel panel;

    private void Awake()
    {
        lblDes = transform.Find("lbl_des").GetComponent<UILabel>();
        sprBg = transform.Find("sprBG").GetComponent<UISprite>();
        sprHead = transform.Find("sprHead").GetComponent<UISprite>();
        panel = gameObject.GetComponent<UIPanel>();
    }

    public void ShowFrame(bool isShow)
    {
        sprBg.gameObject.SetActive(isShow);
        sprHead.gameObject.SetActive(isShow);
    }

    public void SetContent(string content)
    {
        lblDes.text = content;
    }

    public void ShowAnimation()
    {
        transform.localScale = Vector3.one * 1.5f;
        transform.DOScale(Vector3.one, 1).SetEase(Ease.InOutElastic);
    }

    public void Show()
    {
        if (panel == null)
        {
            panel = gameObject.GetComponent<UIPanel>();
        }
        panel.Show();
    }

    public void Hide()
    {
        transform.DOKill();
        panel.Hide();
    }
}
