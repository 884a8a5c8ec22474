/*
 * Runs a two-button flow that opens a web view. The first press of the go button loads the page
 * behind a blocking overlay. Once loading succeeds, the buttons swap so that only the close button
 * is visible. The _webViewReady flag, which the load callback sets, decides whether a go press
 * loads the page or shows the view that is already loaded with the configured transition. The
 * close button hides the view and its toolbar.
 */
using LuaInterface;
using UnityEngine;

public class ZENNEBEXQuestionnaireMgr : MonoBehaviour{

    [SerializeField]
    UniWebView WebView;

    public bool fade
    {
        get;
        set;
    }

    public int transitionEdge
    {
        get;
        set;
    }

    public Transform gotoBtn;
    public Transform closeBtn;

    bool _webViewReady;

    public int lastLevel;

    void Awake()
    {
        // The callbacks are wired in Awake, so both buttons must be assigned before this object
        // wakes.
        UIHelper.AddClickCallbackSelf(gotoBtn, GotoPage);
        UIHelper.AddClickCallbackSelf(closeBtn, ClosePage);

        // Falls back to a UniWebView on the same GameObject when none was serialized.
        if (WebView == null)
        {
            WebView = GetComponent<UniWebView>();
        }

        AddCallBack();
    }

    private void AddCallBack()
    {
        WebView.OnLoadComplete += (view, success, errorMessage) => {
            // Closes the overlay that GotoPage opened, whether the load succeeded or failed.
            UIBlocking.Instance.Close();

            if (success)
            {
                gotoBtn.gameObject.SetActive(false);
                closeBtn.gameObject.SetActive(true);

                _webViewReady = true;
            }
            else
            {
                // On failure the ready flag stays false, so the next go press tries the load
                // again.
                Debugger.LogError("Loading failed: " + errorMessage);
            }
        };
    }

    private void GotoPage(GameObject go)
    {
        if (_webViewReady)
        {
            // transitionEdge is cast straight to the enum, so it must hold a valid
            // UniWebViewTransitionEdge value.
            WebView.Show(this.fade, (UniWebViewTransitionEdge)this.transitionEdge, 0.4f, () => {
                Debugger.Log("Show Finished.");
            });

            WebView.ShowToolBar(true);

            gotoBtn.gameObject.SetActive(false);
            closeBtn.gameObject.SetActive(true);
        }
        else
        {
            UIBlocking.Instance.Show();
            // Records the current level id at the moment the load starts.
            lastLevel = SceneMgr.Instance.GetCurLevelId();
            WebView.Load();
        }
    }

    private void ClosePage(GameObject go)
    {
        WebView.Hide(this.fade, (UniWebViewTransitionEdge)this.transitionEdge, 0.4f, () => {
            Debugger.Log("Hide Finished.");
        });

        WebView.HideToolBar(true);

        gotoBtn.gameObject.SetActive(true);
        closeBtn.gameObject.SetActive(false);
    }
}
