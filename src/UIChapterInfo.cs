/*
 * Holds the title, description and texture widgets of a chapter panel, found by child name on
 * Awake; SetLevelInfo writes the two labels.
 */
using UnityEngine;

public class UIChapterInfo : MonoBehaviour
{
    public UILabel lblChapter;
    public UILabel lblDescritpion;
    public UITexture txtChapter;


    private void Awake()
    {
        lblChapter = transform.Find("lblChapter").GetComponent<UILabel>();
        lblDescritpion = transform.Find("lblDescription").GetComponent<UILabel>();
        txtChapter = transform.Find("txtChapter").GetComponent<UITexture>();
    }

    public void SetLevelInfo(string levelName,string des,string iconName)
    {
       lblChapter.text = levelName;
       lblDescritpion.text = des;
    }
}
