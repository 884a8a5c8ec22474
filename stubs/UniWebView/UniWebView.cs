// Stand-in for the UniWebView plug-in's UniWebView component and UniWebViewTransitionEdge (the
// plug-in's UniWebViewEdgeInsets and UniWebViewMessage are in src/UniWebView.cs). Nothing is
// drawn: Load fetches the page at url with HttpClient and reports through OnLoadComplete on the
// main loop; Show and Hide keep the visible state and call back when the transition is over.
using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public enum UniWebViewTransitionEdge
{
    None = 0,
    Top,
    Left,
    Bottom,
    Right,
}

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    public event LoadCompleteDelegate OnLoadComplete;

    public string url;

    public bool Visible { get; private set; }
    public bool ToolBarShown { get; private set; }

    private static readonly HttpClient client = new HttpClient();

    public void Load()
    {
        StartCoroutine(LoadPage(url));
    }

    private IEnumerator LoadPage(string pageUrl)
    {
        Task<string> fetch = string.IsNullOrEmpty(pageUrl)
            ? Task.FromException<string>(new ArgumentException("no url to load"))
            : client.GetStringAsync(pageUrl);
        while (!fetch.IsCompleted)
        {
            yield return null;
        }
        string error = fetch.IsCompletedSuccessfully ? null : fetch.Exception.GetBaseException().Message;
        OnLoadComplete?.Invoke(this, error == null, error);
    }

    public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
    {
        Visible = true;
        StartCoroutine(Transition(fade || direction != UniWebViewTransitionEdge.None ? duration : 0f, finishAction));
    }

    public void Hide(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
    {
        Visible = false;
        StartCoroutine(Transition(fade || direction != UniWebViewTransitionEdge.None ? duration : 0f, finishAction));
    }

    private IEnumerator Transition(float duration, Action finishAction)
    {
        yield return new WaitForSeconds(duration);
        finishAction?.Invoke();
    }

    public void ShowToolBar(bool animate)
    {
        ToolBarShown = true;
    }

    public void HideToolBar(bool animate)
    {
        ToolBarShown = false;
    }
}
