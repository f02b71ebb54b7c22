// Stand-in for the UniWebView plug-in's UniWebView component (an in-app web browser view). It keeps the
// url and the shown flag and draws nothing; Load fetches nothing and reports the load as complete.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
    public delegate UniWebViewEdgeInsets InsetsForScreenOrientationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;
    public event InsetsForScreenOrientationDelegate InsetsForScreenOreitation;

    public string url;
    public bool backButtonEnable = true;
    public bool shown;

    public void Load()
    {
        if (OnLoadComplete != null)
        {
            OnLoadComplete(this, true, null);
        }
    }

    public void Show()
    {
        shown = true;
    }

    public void CleanCache()
    {
    }

    public void CleanCookie(string key)
    {
    }
}
