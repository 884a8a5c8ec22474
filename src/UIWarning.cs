/*
 * Any left mouse press plays a click and calls GotoScene(0).
 */
using UnityEngine;

public class UIWarning : UIBase
{
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            SoundMgr.Instance.PlayClip("Click");
            HallSys.Instance.GotoScene(0);
        }
    }
}
