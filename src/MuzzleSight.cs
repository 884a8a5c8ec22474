using System;
using UnityEngine;

/// <summary>
/// The battle screen's crosshair. It has one child per SightType, named after it, and shows the
/// chosen one; the shown sight is scaled by 1 + the shooter's spread radius (radiusDistant).
/// </summary>
public class MuzzleSight : MonoBehaviour
{
    public enum SightType
    {
        Circle = 0,
        VehiclerBigGun,
    }

    private AgentBlackBoard blackBoard;
    private Transform current;

    public void SetAgentBlackBoard(AgentBlackBoard bb)
    {
        blackBoard = bb;
    }

    public void SetSightType(SightType type)
    {
        current = null;
        foreach (Transform child in transform)
        {
            bool on = child.name == type.ToString();
            child.gameObject.SetActive(on);
            if (on)
            {
                current = child;
            }
        }
    }

    /// <summary>
    /// Takes the sight the gun names (WeaponConfig.sightType), Circle when it names none or an
    /// unknown one.
    /// </summary>
    public void DectSightType(GunData gun)
    {
        SightType type = SightType.Circle;
        if (gun != null && gun.WeaponConfig != null && !string.IsNullOrEmpty(gun.WeaponConfig.sightType))
        {
            if (!Enum.TryParse<SightType>(gun.WeaponConfig.sightType, out type))
            {
                type = SightType.Circle;
            }
        }
        SetSightType(type);
    }

    public void SetColor(Color color)
    {
        foreach (UISprite sprite in GetComponentsInChildren<UISprite>(true))
        {
            sprite.color = color;
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (current != null && blackBoard != null)
        {
            current.localScale = Vector3.one * (1f + blackBoard.radiusDistant);
        }
    }
}
