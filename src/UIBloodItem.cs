/*
 * Sets a name label and a slider filled to the current-to-maximum health ratio, and hides or shows
 * its panel.
 */
using UnityEngine;


public class UIBloodItem : MonoBehaviour
{
    public UISlider SprSlider;
    public UILabel LblName;
    public UIPanel panel;

    public void Init(string name,float curHp,float maxHp)
    {
        SprSlider.value = curHp / maxHp;
        LblName.text = name;
    }

    public void Hide()
    {
        panel.Hide();
    }

    public void Show()
    {
        panel.Show();
    }
};
