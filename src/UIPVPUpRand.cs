/*
 * Grade-up popup showing a grade icon. ReFreshUI passes the grade's icon name to SetMainIcon,
 * which loads the texture asynchronously. A texture at least 410×150 is fitted to a 280×240 box, a
 * smaller one is shown at native size, and a null texture still gets the 280×240 box.
 */
using UnityEngine;

public class UIPVPUpRand : UIBase {

    public GameObject bg;
    public UITexture textTure;
    
	void Awake ()
    {
        base.Awake();

        bg = transform.Find("bg").gameObject;
        textTure = transform.Find("bg/Texture").GetComponent<UITexture>();
    }

    public void ReFreshUI(PVPGrad nowGardData)
    {
        SetMainIcon(nowGardData.gradIcon);
    }

    public void SetMainIcon(string name)
    {
        System.Action<Texture> onTextureLoaded = delegate(Texture txt)
        {
            textTure.mainTexture = txt;
            if (txt != null)
            {
                if (txt.width >= 410 && txt.height >= 150)
                {
                    textTure.SetDimensions(280, 240);
                }
                else
                {
                    textTure.MakePixelPerfect();
                }
            }
            else
            {
                textTure.SetDimensions(280, 240);
            }
        };
        UIHelper.LoadTexture(name, onTextureLoaded);
    }
}
