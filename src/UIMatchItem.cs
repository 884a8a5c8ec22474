/*
 * Displays one player slot in a match list with name and level labels and an icon; an empty icon
 * name picks one of two default sprites at random.
 */
using UnityEngine;

public class UIMatchItem : MonoBehaviour
{
    UILabel lblName;
    UILabel lblLevel;
    UISprite sprIcon;

    void Awake()
    {
        lblName = transform.Find("lbl_name").GetComponent<UILabel>();
        lblLevel = transform.Find("lbl_level").GetComponent<UILabel>();
        sprIcon = transform.Find("spr_icon").GetComponent<UISprite>();
        sprIcon.spriteName = string.Empty;
    }

    public void UpdateItem(string name, string level)
    {
        lblName.text = name;
        lblLevel.text = level;
    }

    public void UpdateIcon(string name = "")
    {
        if (!string.IsNullOrEmpty(name))
        {
            sprIcon.spriteName = name;
        }
        else
        {
            // The integer overload excludes the maximum, so num is 0 or 1 with equal odds.
            int num = Random.Range(0, 2);
            if (num == 0)
            {
                sprIcon.spriteName = "renwu";
            }
            else
            {
                sprIcon.spriteName = "renwu1";
            }
        }
    }
}
