using UnityEngine;
using System.Collections.Generic;

#if UNITY_IPHONE
#endif

public class PopupWebUI : SYLayer_Popup
{
    public Transform buttonCancel;
    public int InsetTop;
    public int InsetBottom;
    public int InsetLeft;
    public int InsetRight;

    private Vector3 buttonPos;
    private UniWebView webView;
    string webPath;
    string errorMessage;

    public override void init ( Dictionary<string, object> _dic)
    {
        webPath = _dic["webPath"].ToString();
        webView = GetComponent<UniWebView> ();
        if (webView == null) {
            webView = gameObject.AddComponent<UniWebView> ();
            webView.insets = InsetsForScreenOreitation (webView, UniWebViewOrientation.LandScape);
            webView.OnReceivedMessage += OnReceivedMessage;
            webView.OnLoadComplete += OnLoadComplete;
            webView.OnWebViewShouldClose += OnWebViewShouldClose;
            webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
        }

        if(webPath.Length == 0)
        {
            webPath = "http://webview.example/xe/index.php?mid=board_01";
        }

        webView.url = webPath;
        webView.Load ();
        errorMessage = null;
    }

    void OnLoadComplete(UniWebView _webView, bool _success, string _errorMessage) {
        if (_success) {
        _webView.Show ();

        } else {
            errorMessage = _errorMessage;
        }
    }


    void OnReceivedMessage(UniWebView _webView, UniWebViewMessage _message) {
        if (string.Equals (_message.path, "close")) {
            _webView.Hide ();
            Destroy(webView);
			_webView.OnReceivedMessage -= OnReceivedMessage;
			_webView.OnLoadComplete -= OnLoadComplete;
			_webView.OnWebViewShouldClose -= OnWebViewShouldClose;
			_webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
			_webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
			webView = null;
            base.OnCancelClick();
        }
    }

    public void ShowAlertInWebview(float _time , bool _first) {
        if(_first == true)
        { 
            webView.EvaluatingJavaScript ("sample(" + _time + ")");
        }
    }



    void OnEvalJavaScriptFinished(UniWebView _webView, string result) {


    }

    bool OnWebViewShouldClose(UniWebView _webView) {
        if (webView == _webView) {
            webView = null;
            base.OnCancelClick();
            return true;
        }
        return false;
    }



    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView _webView, UniWebViewOrientation _orientation) {
        float width = UniWebViewHelper.screenWidth;
        float height = UniWebViewHelper.screenHeight;

        float rWidth = width/960.0f;
        float rHeight = height/640.0f;

        float transform = 1.5f;
        float screen = width/height;

        float top = InsetTop;
        float left = InsetLeft;
        float bottom = InsetBottom;
        float right = InsetRight;

        if (transform > screen) {
            float calc = (height - 640.0f*rWidth) / 2.0f;
            top = top*rWidth + calc;
            left = left*rWidth;
            bottom = bottom*rWidth + calc;
            right = right*rWidth;

        } else {
            float calc = (width - 960.0f*rHeight) / 2.0f;
            top = top*rHeight;
            left = left*rHeight + calc;
            bottom = bottom*rHeight;
            right = right*rHeight + calc;
        }

        return new UniWebViewEdgeInsets ((int)top, (int)left, (int)bottom,(int) right);
    }

    public override void OnCancelClick()
    {
        webView.Hide ();
        Destroy(webView);
		webView = null;
        base.OnCancelClick();
    } 
}
