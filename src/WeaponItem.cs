/*
 * Displays one weapon entry. Awake caches the name label, and UpdateData writes the configured
 * weapon name and turns on the "bought" child when isBought is set, otherwise calling ShowPrice.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour
{
    UILabel weaponName;
    bool isBought;
    void InitComp()
    {
        weaponName = transform.FindChild("lbl_name").GetComponent<UILabel>();
    }
    void Awake()
    {
        InitComp();
    }
    public void UpdateData(WeaponConfig config)
    {
        weaponName.text = config.weaponName;
        if (isBought)
        {
            ShowBought();
        }
        else
        {
            ShowPrice();
        }
    }

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    void ShowBought()
    {
        transform.Find("bought").gameObject.SetActive(true);
    }
    void ShowPrice()
    {
    }
}
