/*
 * Loads banner textures one at a time and keeps them in memory, keyed by request key. CheckTexture
 * answers a cached key at once through the caller's callback; otherwise it queues a RequestMIG.
 * Update starts the front request only while waitRequest is clear, and request either serves it
 * from memory or runs LoadPictureEnumerator with the loading indicator shown. That coroutine reads
 * a local file copy when its stored md5 matches, and otherwise downloads the image and writes the
 * file. TextureCallback then hands the texture to the front request, caches non-null results and
 * dequeues, which lets Update take the next request.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

public class JHBannerManager : MonoBehaviour {


	public delegate void LoadPictureCallback (Texture texture);

	public class RequestMIG
	{
		public string key;
		public string url;
		public string md5;
		public LoadPictureCallback callback;
		public object Data = null;

		public RequestMIG(string _key, string _url, string _md5, LoadPictureCallback _callback, object data){
			key = _key;
			url = _url;
			md5 = _md5;
			callback = _callback;
			Data = data;
		}
	}


	private const string BANNER_PREFIX = "BannerImage_";
	RequestMIG m_requestObject = null;
	static JHBannerManager s_instance = null;
	public static JHBannerManager Instance
	{
		get 
		{
			if( !s_instance )
			{
				s_instance = GameObject.FindObjectOfType (typeof (JHBannerManager)) as JHBannerManager;
				
				if (!s_instance)
				{
					s_instance = new GameObject("JHBannerManager").AddComponent<JHBannerManager>();
				}
			}
			return s_instance; 
		}
	}

	Dictionary<string, object> m_BannerImg;
	public Dictionary<string,object> get_BannerImg{
		get{ return m_BannerImg == null ? m_BannerImg = new Dictionary<string,object>() : m_BannerImg; }
	}

	public void SetBannerImg(string _key, object _obj){
		// The first texture stored for a key wins; later ones for the same key are dropped.
		if (!m_BannerImg.ContainsKey(_key)) {
			m_BannerImg.Add(_key,_obj);
		}
	}

	void Start()
	{
		s_instance = this;
		DontDestroyOnLoad(this);
	}

	List<RequestMIG> requestMIGList = new List<RequestMIG>();

	/// <summary>
	/// True from when Update starts the front request until RemoveFrontRequestInfo dequeues it, so
	/// at most one load runs at a time.
	/// </summary>
	bool waitRequest = false;
	void Update () {
		if (!waitRequest && requestMIGList.Count > 0) {
			waitRequest = true;
			RequestMIG obj = requestMIGList [0];
			request (obj);
		}
	}

	public RequestMIG getRequstObject(){
		return m_requestObject;
	}

	public void request(RequestMIG obj){
		m_requestObject = obj;
		// A key queued twice is downloaded once when the first load succeeds: by the time the
		// second request reaches here, the texture is already cached.
		if (m_BannerImg.ContainsKey (obj.key) ) {
			obj.callback (m_BannerImg [obj.key] as Texture);
			RemoveFrontRequestInfo ();
		}
		else{
			SYLoadingManager.Instance.startLoading ();
			StartCoroutine ( LoadPictureEnumerator (obj, new LoadPictureCallback (TextureCallback) ) );
		}
	}

	public void TextureCallback (Texture _result){
		// Relies on the request being loaded still being at the front of the list, which the
		// one-at-a-time gating in Update keeps true.
		RequestMIG obj = requestMIGList[0];
		obj.callback ( _result );
		if( _result != null )
		{
			SetBannerImg (obj.key, _result);
		}
		SYLoadingManager.Instance.endLoading ();
		RemoveFrontRequestInfo ();
	}

	void RemoveFrontRequestInfo()
	{
		if (requestMIGList.Count == 0) {
			return;
		}

		RequestMIG requestInfo = requestMIGList[0];
		requestMIGList.Remove (requestInfo);
		waitRequest = false;
	}


	public void CheckTexture(string _key, string url, LoadPictureCallback callback, object data = null)
	{
		CheckTexture (_key,url,string.Empty,callback,data);
	}
	public void CheckTexture(string _key, string url, string md5, LoadPictureCallback callback, object data = null)
	{

		if (m_BannerImg == null) {
			m_BannerImg = new Dictionary<string, object> ();
		}
		if (m_BannerImg.ContainsKey (_key) ) {
			m_requestObject = new RequestMIG (_key, url, md5, callback,data);
			callback (m_BannerImg [_key] as Texture);
		}
		else{
			AddLoadPictureURL (_key, url, md5, callback, data);
		}

	}

	public void AddLoadPictureURL(string _key, string url, LoadPictureCallback callback, object data)
	{
		AddLoadPictureURL (_key, url, string.Empty, callback, data);
	}



	public void AddLoadPictureURL(string _key, string url, string md5, LoadPictureCallback callback, object data)
	{
		requestMIGList.Add (new RequestMIG (_key, url, md5, callback, data));
	}

	IEnumerator LoadPictureEnumerator (RequestMIG obj, LoadPictureCallback callback)
	{
		string filename = obj.key;
		string	url = obj.url;
		string	md5 = obj.md5;
		string fullpath = SYDefine.getUrlToFilePath(url);
		
		// The file copy is used only if it exists and the md5 saved under BANNER_PREFIX plus the
		// key equals the requested md5. Otherwise the URL is fetched again and the file is
		// rewritten.
		var isCaching = System.IO.File.Exists(fullpath);
		if(isCaching)
		{
			// 존재 하면 md5 체크
			string caching_md5 = PlayerPrefs.GetString( BANNER_PREFIX+filename, string.Empty );
			if(caching_md5.Equals(md5) == false)
			{
				isCaching = false;
			}
			
		}
		
		WWW	www = null;
		if(isCaching)
		{
			www = new WWW("file://"+fullpath);
		}
		else
		{
			www = new WWW(url);
		}
		
		yield return www;
		
		if (www.error == null)
		{

			if(!isCaching)
			{
				string extension = System.IO.Path.GetExtension (fullpath);
				// The match is exact for lowercase and uppercase jpg and png only, so a name such
				// as x.Jpg falls to the default and is re-encoded as PNG.
				switch(extension)
				{
				case (".jpg"):
				case (".JPG"):
						SYDefine.writeByteToFile(www.texture.EncodeToJPG(), fullpath);
					break;
				case (".png"):
				case (".PNG"):
						SYDefine.writeByteToFile(www.texture.EncodeToPNG(), fullpath);
					break;
				default:
						SYDefine.writeByteToFile(www.texture.EncodeToPNG(), fullpath);
					break;
				}
				// md5 저장
				PlayerPrefs.SetString( BANNER_PREFIX+filename, md5 );
				PlayerPrefs.Save();
			}
			if(callback != null)
				callback(www.texture);
		}
		else
		{
			// On error the callback gets null; TextureCallback then still ends loading and
			// dequeues, but nothing is cached.
			if(callback != null)
				callback(null);
		}
	}
	
}
