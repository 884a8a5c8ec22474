/*
 * Animates a floating damage number in front of the main camera with DOTween. PlayDotween places
 * it, pops and shrinks it, lifts it and fades it out, then deactivates the object; Reset restores
 * the start color and kills running tweens so it can be played again.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class DamgeNum : MonoBehaviour
{
    private TextMesh txtMesh;
    private Color32 initColor;
    private Color32 displayColor;

    private Tween colorTween;
    private Sequence mySquence;


    private void Awake()
    {
        this.txtMesh = base.GetComponent<TextMesh>();
        this.initColor = (Color32)this.txtMesh.color;
        // Same color with alpha 0, used as the target of the fade.
        this.displayColor = new Color32(this.initColor.r, this.initColor.g, this.initColor.b, 0);
    }

    public void Reset()
    {
        base.transform.DOKill(false);
        base.transform.DORestart(true);
        this.txtMesh.color = (Color32)this.initColor;
        if (this.colorTween != null)
        {
            this.colorTween.Kill(false);
        }
        if (this.mySquence != null)
        {
            this.mySquence.Kill(false);
        }
    }

    public void PlayDotween()
    {
        float num = UnityEngine.Random.Range(-5f, 5f);
        float num2 = UnityEngine.Random.Range(3f, 5f);
        Vector3 forward = GameCamera.Instance.MainCamera.transform.forward;
        // Facing the camera's direction first makes the up and right offsets below
        // camera-relative: 60 units ahead, 3 to 5 up and -5 to 5 sideways.
        base.transform.forward = forward;
        base.transform.position = GameCamera.Instance.MainCamera.transform.position + base.transform.forward * 60f + base.transform.up * num2 + base.transform.right * num;

        this.mySquence = DOTween.Sequence();
        // Timeline: the scale pops over 0 to 0.15 s and shrinks until 0.4 s, the 8-unit rise runs
        // from 0.25 to 0.55 s, and the 0.3 s fade starts at 0.4 s.
        this.mySquence.Append(base.transform.DOScale(new Vector3(1f, 0.8f, 1.2f), 0.15f).SetEase(Ease.InCubic)).Append(base.transform.DOScale(new Vector3(0.6f, 0.4f, 0.6f), 0.25f).SetEase(Ease.InCubic)).Insert(0.25f, base.transform.DOMove(base.transform.position + base.transform.up * 8f, 0.3f, false).SetEase(Ease.InCubic)).InsertCallback(0.4f, delegate
        {
            this.colorTween = DOTween.To(() => this.txtMesh.color, delegate (Color tempColor)
            {
                this.txtMesh.color = tempColor;
            }, this.displayColor, 0.3f).OnComplete(delegate
            {
                base.gameObject.SetActive(false);
            });
        });
    }
}
