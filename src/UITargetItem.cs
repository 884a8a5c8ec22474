/*
 * Shows one level target: a star sprite that is visible when the target is achieved, plus its
 * description label.
 */
using UnityEngine;

public class UITargetItem : MonoBehaviour
{
    public UISprite sprStar;
    public UILabel lblTargetDes;
   
    /// <summary>
    /// Child objects named "Sprite" and "Label" must exist under this object.
    /// </summary>
    void Awake()
    {
        sprStar = transform.Find("Sprite").GetComponent<UISprite>();
        lblTargetDes = transform.Find("Label").GetComponent<UILabel>();
    }

    public void SetStar(bool finish, string des)
    {
        sprStar.gameObject.SetActive(finish);
        lblTargetDes.text = des;
    }
}
