/*
 * Shows a web page in a UniWebView inset from the screen edges, with a close button and a loading
 * indicator. OpenUrl creates a new "web" GameObject, attaches the view, wires its callbacks and
 * starts loading while the indicator runs. OnLoadComplete shows the view and stops the indicator
 * on success. The close button clears cache and cookies, destroys that GameObject and hides this
 * panel.
 */
using UnityEngine;

/// <summary>
/// for UniWebView Lite
/// </summary>

public class WebView : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it points at the most recently awakened component.
	/// </summary>
	public static WebView Instance;
	private UniWebView _uniwebView;

	public GameObject Btn_Close;
	public GameObject webGO;

	/// <summary>
	/// Fractions of the screen size, not pixels: for example, top 0.08 on a 1920-pixel-high screen
	/// gives an inset of 153.
	/// </summary>
	public float top = 0.08f;	
	public float left = 0.1f;
	public float bottom = 0.08f;
	public float right = 0.1f;

	public void Close()
	{
		if (_uniwebView == null)
			return;
		_uniwebView.CleanCache();
		_uniwebView.CleanCookie(null);
	}

	void Awake()
	{
		Instance = this;
		Btn_Close.gameObject.GetComponent<UIEventListener>().onClick += OnBtnClick;
	}
	// Use this for initialization
	void Start () {
		// Hidden at start so the panel appears only through OpenUrl; Awake has already registered
		// the click handler.
		this.gameObject.SetActive(false);
	}

	public void OnBtnClick(GameObject go)
	{
		if (go == Btn_Close)
		{
			Close();
			DestroyImmediate( webGO );
			this.gameObject.SetActive( false );
			Loading.Ins.StopLoading();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OpenUrl(string url)
	{
		Loading.Ins.StartLoading();
		this.gameObject.SetActive(true);
		// Each call replaces the webGO and _uniwebView references with the newly created objects.
		webGO = new GameObject("web");
		_uniwebView = webGO.gameObject.AddComponent<UniWebView>();
		_uniwebView.OnReceivedMessage += OnReceivedMessage;
		_uniwebView.OnLoadComplete += OnLoadComplete;
		_uniwebView.OnWebViewShouldClose += OnWebViewShouldClose;
		_uniwebView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
		_uniwebView.InsetsForScreenOreitation += InsetsForScreenOreitation;
		_uniwebView.backButtonEnable = false;
		_uniwebView.url = url;
		_uniwebView.Load();
	}

	void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		if (success) {
			webView.Show();
			Loading.Ins.StopLoading();
		} else {
			Debug.Log("Something wrong in webview loading: " + errorMessage);
		}
	}
	
	void OnReceivedMessage(UniWebView webView, UniWebViewMessage message) {
		Debug.Log(message.rawMessage);
	}
	
	void OnEvalJavaScriptFinished(UniWebView webView, string result) {
		// You can cause a js being evaluated by the EvaluatingJavaScript method of UniWebView.
		
		// The result of the js is passed here.
	}
	
	bool OnWebViewShouldClose(UniWebView webView) {
		if (webView == _uniwebView) {
			// Clearing the field makes a later Close return early.
			_uniwebView = null;
			// return true to allow the UniWebView to close. Otherwise it will not be closed.
			return true;
		}
		return false;
	}
	UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
		// The int casts truncate the scaled sizes toward zero.
		int topHeight = (int)(UniWebViewHelper.screenHeight * top);
		int leftWidth = (int)(UniWebViewHelper.screenWidth * left);
		int bottomHeight = (int)(UniWebViewHelper.screenHeight * bottom);
		int rightWidth = (int)(UniWebViewHelper.screenWidth * right);
		if (orientation == UniWebViewOrientation.Portrait) {
			return new UniWebViewEdgeInsets(topHeight, leftWidth, bottomHeight, rightWidth);
		} else {
			return new UniWebViewEdgeInsets(topHeight, leftWidth, bottomHeight, rightWidth);
		}
	}
}
