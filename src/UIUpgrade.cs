using UnityEngine;

/// <summary>
/// The level-up panel of the clearance screen: the hero's level before and after.
/// </summary>
public class UIUpgrade : MonoBehaviour
{
    public UILabel lblPreLevel;
    public UILabel lblLevel;

    public void Init(int preLevel, int level)
    {
        if (lblPreLevel != null) lblPreLevel.text = ConstStringTable.GetNumIntern(preLevel);
        if (lblLevel != null) lblLevel.text = ConstStringTable.GetNumIntern(level);
    }
}
