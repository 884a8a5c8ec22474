using UnityEngine;

/// <summary>
/// The battle screen's countdown; the level's timer writes into its label.
/// </summary>
public class TimeCount : MonoBehaviour
{
    public UILabel GetTimeLabel()
    {
        return GetComponent<UILabel>();
    }
}
