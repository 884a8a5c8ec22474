/*
 * Kill-feed row. A name goes into the blue label when its side flag is true and into the yellow
 * label otherwise, and the other label is cleared. The copy overload clones another row's texts
 * and combo badge.
 */
using UnityEngine;

public class UIPVPKillItem : MonoBehaviour
{
    public UILabel lblAttackBlue;
    public UILabel lblAttackYellow;
    public UILabel lblDeadBlue;
    public UILabel lblDeadYellow;
    public UISprite sprCombo;
    public UILabel lblCombo;

    public Transform caechTr;

    /// <summary>
    /// Children are looked up by fixed names; a missing child makes Find return null, and
    /// GetComponent then throws.
    /// </summary>
    void Awake()
    {
        caechTr = transform;

        lblAttackBlue = caechTr.Find("lblAttackBlue").GetComponent<UILabel>();
        lblAttackYellow = caechTr.Find("lblAttackYellow").GetComponent<UILabel>();
        lblDeadBlue = caechTr.Find("lblDeadBlue").GetComponent<UILabel>();
        lblDeadYellow = caechTr.Find("lblDeadYellow").GetComponent<UILabel>();
        sprCombo = caechTr.Find("sprCombo").GetComponent<UISprite>();
        lblCombo = caechTr.Find("sprCombo/lblCombo").GetComponent<UILabel>();
    }

    public void UpdateItem(string atkName, bool atkIsPolice, string deadName, bool deadIsPolice, int combo)
    {
        lblAttackBlue.text = atkIsPolice ? atkName : string.Empty;
        lblAttackYellow.text = atkIsPolice ? string.Empty : atkName;
        lblDeadBlue.text = deadIsPolice ? deadName : string.Empty;
        lblDeadYellow.text = deadIsPolice ? string.Empty : deadName;
        // A combo of 1 or less hides the badge and clears its text; a combo of 3 shows the badge
        // with the text from GetNumIntern(3).
        sprCombo.enabled = combo <= 1 ? false : true;
        lblCombo.text = combo <= 1 ? string.Empty : ConstStringTable.GetNumIntern(combo);
    }

    public void UpdateItem(UIPVPKillItem item)
    {
        lblAttackBlue.text = item.lblAttackBlue.text;
        lblAttackYellow.text = item.lblAttackYellow.text;
        lblDeadBlue.text = item.lblDeadBlue.text;
        lblDeadYellow.text = item.lblDeadYellow.text;
        sprCombo.enabled = item.sprCombo.enabled;
        lblCombo.text = item.lblCombo.text;
    }
}
