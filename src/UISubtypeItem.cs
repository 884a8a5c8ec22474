/*
 * One sub-type tab, made of a label and a toggle: SetName changes the text, Set changes the
 * selection, and SetClick registers the click handler.
 */
using UnityEngine;

public class UISubtypeItem : MonoBehaviour {
	
    private UIToggle tglSelf;
    private UILabel lblName;


    void Awake()
    {
        tglSelf = GetComponent<UIToggle>();
        lblName = transform.Find("lbl_type").GetComponent<UILabel>();
    }

    public void SetName(string name)
    {
        lblName.text = name; 
    }

    public void Set(bool select)
    {
        // The second argument is passed to UIToggle.Set as true.
        tglSelf.Set(select, true); 
    }

    public void SetClick(UIEventListener.VoidDelegate callback)
    {
        UIHelper.AddClickCallbackSelf(tglSelf.transform, callback); 
    }

}
