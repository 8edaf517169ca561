/*
 * A popup that shows a web page through a UniWebView component on its own game object. init loads
 * the given path, or a default page when the path is empty. The view is shown only once
 * OnLoadComplete reports success. A close message from the page, the back key through
 * OnWebViewShouldClose and the cancel button each drop the view and then close the popup through
 * the base class.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


public class UniWebViewUI : SYLayer_Popup
{
	//========================================================
	// member
	//========================================================
	
	public Transform buttonCancel;

	// webView 버튼 위치
	private Vector3 buttonPos;

	// webView 메인
	private UniWebView webView;

	// web 경로
	private string webPath;

	// 어디서 에러가 났는지.
	private string errorMessage;

	//========================================================
	// function
	//========================================================

	public override void init( Dictionary<string, object> _dic )
	{
		// 웹뷰 경로 가지고 요고
		webPath = _dic[ "webPath" ].ToString();

		// 웹뷰 시작...
		webView = GetComponent< UniWebView >();
		// The component is created and its events wired only when none exists yet, so a repeated
		// init on the same object does not add handlers twice.
		if( webView == null )
		{
			webView = gameObject.AddComponent< UniWebView >();

			float widthRatio = ( float ) 960 / UniWebViewHelper.screenWidth;
			float heightRatio = ( float ) 640 / UniWebViewHelper.screenHeight;

			// Top inset scales 52 units of a 640-high layout to the screen: with a screen height
			// of 1280 the ratio is 0.5 and the inset is 104.
			webView.insets.top = ( int ) ( 52 / heightRatio );
			webView.insets.left = 0;
			webView.insets.bottom = 0;
			webView.insets.right = 0;

			webView.OnReceivedMessage += OnReceivedMessage;
			webView.OnLoadComplete += OnLoadComplete;
			webView.OnWebViewShouldClose += OnWebViewShouldClose;
			webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
		}

		if( webPath.Length == 0 )
		{
			webPath = "http://webview.example/xe/index.php?mid=board_01";
		}
		webView.url = webPath;
		webView.Load();

		errorMessage = null;
	}

	private void OnLoadComplete( UniWebView _webView, bool _success, string _errorMessage )
	{
		if( _success == true )
		{
			_webView.Show();
		}
		else
		{
			// Kept on the popup; the view stays hidden when loading fails.
			errorMessage = _errorMessage;
		}
	}



	private void OnReceivedMessage( UniWebView _webView, UniWebViewMessage _message )
	{
		if( string.Equals( _message.path, "close" ) == true )
		{
			_webView.Hide();

			GameObject.Destroy( webView );

			_webView.OnReceivedMessage -= OnReceivedMessage;
			_webView.OnLoadComplete -= OnLoadComplete;
			_webView.OnWebViewShouldClose -= OnWebViewShouldClose;
			_webView.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
			_webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
			webView = null;

			// Calls the base directly, because this class's OnCancelClick would use webView after
			// it has been set to null.
			base.OnCancelClick();
		}
	}
	//=====================================================
	// 예제

	// 테스트 코드: webview에 띄우고 나서 그안에서 실행
	public void ShowAlertInWebview( float _time, bool _first )
	{
		// 1번만 요청하도록...
		if( _first == true )
			webView.EvaluatingJavaScript( "sample(" + _time + ")" );
	}

	// webView에서 요청에 응답
	private void OnEvalJavaScriptFinished( UniWebView _webView, string result )
	{
		// result : 응답 문자열
	}

	// back키 처리
	// 1.webview 닫을려고... 웹에 히스토리 back하고 back 히스토리가 없을 때 webview 닫음
	private bool OnWebViewShouldClose( UniWebView _webView )
	{
		// Only the view this popup owns triggers closing; any other view gets false.
		if( webView == _webView )
		{
			webView = null;

			// webview 종료하고 팝업 본체도 종료...
			base.OnCancelClick();

			return true;
		}

		return false;
	}

	// 방향이 바뀔 때 webview 위치값 채인지 해줌...
	private UniWebViewEdgeInsets InsetsForScreenOreitation( UniWebView _webView, UniWebViewOrientation _orientation )
	{
		float heightRatio = ( float ) 640 / UniWebViewHelper.screenHeight;

		int topMargin = ( int ) ( 52 / heightRatio );

		// Both orientations get the same insets, with the top margin computed as in init.
		if( _orientation == UniWebViewOrientation.Portrait )
		{
			return new UniWebViewEdgeInsets( topMargin, 0, 0, 0 );
		}
		else
		{
			return new UniWebViewEdgeInsets( topMargin, 0, 0, 0 );
		}
	}

	//=====================================================

	public override void OnCancelClick()
	{
		// Needs webView to be set, so it applies only while the view is still open.
		webView.Hide();
		GameObject.Destroy( webView );
		webView = null;

		base.OnCancelClick();
	}
}
