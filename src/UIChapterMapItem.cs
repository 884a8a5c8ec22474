/*
 * Shows one level node on the chapter map as locked or unlocked, with zero to three stars, and
 * restyles its path line. Awake caches the child widgets and fills the sprite-name tables that
 * SetUnLock and SetLineState index. SetLock and SetUnLock store the given LevelAttr in levelAttr.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIChapterMapItem : MonoBehaviour
{
    public GameObject objSelSprite;
    public UISprite sprLock;
    public UISprite sprUnLock;

    public GameObject sprStar1;
    public GameObject sprStar2;
    public GameObject sprStar3;

    public GameObject Stars;

    public UIGrid lineGrid;

    public LevelAttr levelAttr;

    private string[] strLevelMode = new string[4];
    private string[] strSpriteLine = new string[2];

    UIToggle toggleSel;
    private void Awake()
    {
        sprLock = transform.Find("sprLock").GetComponent<UISprite>();
        sprUnLock = transform.Find("sprUnLock").GetComponent<UISprite>();
        Stars = transform.Find("Stars").gameObject;

        sprStar1 = transform.Find("Stars/sprStar1").gameObject;
        sprStar2 = transform.Find("Stars/sprStar2").gameObject;
        sprStar3 = transform.Find("Stars/sprStar3").gameObject;

        objSelSprite = transform.Find("select").gameObject;

        toggleSel = transform.GetComponent<UIToggle>();

        lineGrid = UIHelper.SubComponentGet<UIGrid>(transform, "line");
        // Index 0 is left unset; difficultyId is used directly as the index, so ids 1 to 3 have a
        // sprite name.
        strLevelMode[1] = "guanqiatubiao";
        strLevelMode[2] = "guanqiatubiao1";
        strLevelMode[3] = "guanqiatubiao2";

        strSpriteLine[0] = "fangxiang_1";
        strSpriteLine[1] = "fangxiang_2";

    }

    public void SetLock(LevelAttr attr)
    {
        levelAttr = attr;
        this.sprLock.gameObject.SetActive(true);
        this.sprUnLock.gameObject.SetActive(false);
        this.Stars.gameObject.SetActive(false);
    }

    public void ShowSelSprite(bool bSel)
    {
        toggleSel.Set(bSel, true);
    }

    public void SetUnLock(LevelAttr attr, int star)
    {
        levelAttr = attr;
        this.sprUnLock.spriteName = strLevelMode[attr.difficultyId];
        this.sprUnLock.gameObject.SetActive(true);
        this.sprLock.gameObject.SetActive(false);

        this.Stars.gameObject.SetActive(true);

        // Each star shows once star passes its position minus one: a star of 2 turns on the first
        // two and hides the third, and 0 or less hides all three.
        sprStar1.SetActive(star > 0);
        sprStar2.SetActive(star > 1);
        sprStar3.SetActive(star > 2);
    }

    public void SetLineState(UIChapterMapItem nextNode, bool bUnlock)
    {
        // bUnlock picks the second line sprite name, otherwise the first, and the loop applies it
        // to every child of the line grid.
        int id = bUnlock ? 1 : 0;
        List<Transform> sprList = lineGrid.GetChildList();
        for (int i = 0; i < sprList.Count; i++)
        {
            UISprite sprite = UIHelper.ComponentGet<UISprite>(sprList[i]);
            sprite.spriteName = strSpriteLine[id];
        }
        // The grid is laid out again after its sprites are renamed.
        lineGrid.repositionNow = true;
        lineGrid.Reposition();
    }
}
