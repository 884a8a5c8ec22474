/*
 * Caches the chapter map's difficulty toggles, arrow buttons, labels, mask and selection effect by
 * fixed child paths on Awake. A renamed child makes Find return null, and the GetComponent call on
 * it then throws.
 */
using UnityEngine;

public class UIChapterMap : MonoBehaviour
{
    public UIToggle btnNormal;
    public UIToggle btnTrouble;
    public UIToggle btnHell;
    public UIButton btnLefArrow;
    public UIButton btnRightArrow;
    public UILabel lblChapter;
    public UILabel lblChapterName;
    public UISprite sprMask;

    public UIChapterMapItem[] mapItems;

    public GameObject effectSelect;

    private void Awake()
    {
        btnNormal = transform.Find("bottom/btnNormal").GetComponent<UIToggle>();
        btnTrouble = transform.Find("bottom/btnTrouble").GetComponent<UIToggle>();
        btnHell = transform.Find("bottom/btnHell").GetComponent<UIToggle>();
        btnLefArrow = transform.Find("btnLeftArrow").GetComponent<UIButton>();
        btnRightArrow = transform.Find("btnRightArrow").GetComponent<UIButton>();

        lblChapter = transform.Find("lblChapter").GetComponent<UILabel>();
        lblChapterName = transform.Find("lblChapterName").GetComponent<UILabel>();
        // Collects the UIChapterMapItem components under Items in hierarchy order; the default
        // overload leaves out children that are inactive at Awake.
        mapItems = transform.Find("Items").GetComponentsInChildren<UIChapterMapItem>();
        sprMask = transform.Find("sprMask").GetComponent<UISprite>();

        effectSelect = transform.Find("Items/ef_xuanzeguanka").gameObject;
    }
}
