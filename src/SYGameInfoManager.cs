/*
 * Fetches versioned data sheets from a server and caches each one compressed and encrypted in
 * PlayerPrefs, then patches asset bundles and notifies a target object. startGetInfo asks for the
 * sheet list. resultSheetList drops caches whose version changed and calls requestSheetInfo, which
 * requests uncached sheets over the network and queues cached ones for a worker thread that
 * decrypts, unzips and parses them into m_InfoObject. Update polls until every sheet is loaded,
 * stops the worker and calls startPatch, whose coroutine downloads uncached bundles, then cached
 * ones, and finally sends m_Function to m_Target. Most getters return null until startPatch has
 * set m_Is_Loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

public class SYGameInfoManager : MonoBehaviour
{
	// singleton
	private static SYGameInfoManager s_instance = null;
	
	/// <summary>
	/// Key prefix for a sheet's cached data, which is the zipped and encrypted JSON response, for
	/// example "SHEET_item_list".
	/// </summary>
	private const string PrefixData = "SHEET_";
	/// <summary>
	/// Key prefix for a sheet's stored version, which also carries the language: language 2 and
	/// sheet "item_list" give "SHEET_VERSION_2_item_list".
	/// </summary>
	private const string PrefixDataVersion = "SHEET_VERSION_";
	
	/// <summary>
	/// When false, requestSheetInfo deletes every cached sheet, so all sheets are requested from
	/// the network again.
	/// </summary>
	public bool m_Is_Cache = true;
	/// <summary>
	/// Receives SendMessage(m_Function) once bundles are patched without error and no sheet
	/// requests are outstanding.
	/// </summary>
	public GameObject m_Target;
	public string m_Function;
	
	private bool m_IsHidePromotionCode = false;
	public bool IsHidePromotionCode { get{ return m_IsHidePromotionCode; } }
	
	private Thread m_ThreadLoad;
	/// <summary>
	/// Volatile because the worker loop reads it while the main thread sets it to make the loop
	/// exit.
	/// </summary>
	private volatile bool m_DoneLoad;
	/// <summary>
	/// Set by the worker when a cached sheet has no "info" entry; Update checks it and rebuilds the
	/// load.
	/// </summary>
	private bool m_ErrorLoad;
	
	/// <summary>
	/// Maps each sheet command to its parsed "info" object; written both by network callbacks on
	/// the main thread and by the worker thread.
	/// </summary>
	private Dictionary<string, object> m_InfoObject = new Dictionary<string, object>();
	/// <summary>
	/// FIFO queue of cached sheets, each entry holding "command" and "data" keys, filled by
	/// requestSheetInfo and drained by threadLoading.
	/// </summary>
	private List<Dictionary<string, string>> m_WaitingLoadSheetList = new List<Dictionary<string, string>>();
	private Dictionary<string, string> m_SaveSheetList = new Dictionary<string, string>();
	
	/// <summary>
	/// Sheets not yet accounted for: it starts at the sheet count and drops by one for each cached
	/// sheet queued and for each network result.
	/// </summary>
	private int m_RequestCount;
	/// <summary>
	/// Set by startPatch; getData and most lookups return null while it is false.
	/// </summary>
	private bool m_Is_Loading;
	/// <summary>
	/// changeLanguage does nothing until this is set after a successful patch.
	/// </summary>
	private bool m_Is_ResourceLoading;
	
	/// <summary>
	/// Sheet names from the last successful sheet list; Update compares its Count with
	/// m_InfoObject.Count to tell that every sheet is parsed.
	/// </summary>
	private List<string> m_GameInfoCommands = new List<string>();
	
	public delegate void resultDelegate(int nowCount, int totalCount);
	private event resultDelegate progressEvent;
	
	private bool m_errorDownload;
	private bool m_isDownloading;
	
	public delegate void downloadDelegate(float percent);
	private event downloadDelegate downloadEvent;
	private event downloadDelegate cacheEvent;
	
	public delegate void checkDelegate();
	private event checkDelegate checkEvent;
	
	/// <summary>
	/// These setters assign rather than add, so each one replaces any earlier handler, and no
	/// getters exist.
	/// </summary>
	public resultDelegate ProgressEvent {
		set { progressEvent = value; }
	}
	
	public downloadDelegate DownloadEvent {
		set { downloadEvent = value; }
	}
	
	public downloadDelegate CacheEvent {
		set { cacheEvent = value; }
	}
	
	public checkDelegate CheckEvent {
		set { checkEvent = value; }
	}
	
	/// <summary>
	/// Unity's bool conversion treats a destroyed object as false, so a missing or destroyed
	/// instance is replaced by one found in the scene or by a new GameObject.
	/// </summary>
	public static SYGameInfoManager Instance
	{
		get
		{
			if( s_instance == false )
			{
				s_instance = (SYGameInfoManager)FindObjectOfType(typeof(SYGameInfoManager));
				if( s_instance == false )
				{
					s_instance = new GameObject("SYGameInfoManager").AddComponent<SYGameInfoManager>();
				}
			}
			return s_instance;
		}
	}

	void Start()
	{
		// The component started by Unity becomes the instance and is kept across scene loads.
		s_instance = this;
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Runs only while a worker thread exists; it retries after a worker error and moves on to
	/// patching once sheet loading completes.
	/// </summary>
	void Update()
	{
		if( m_ThreadLoad != null ) {
			if( m_ErrorLoad ) {
				errorRefreshInfo();
			}
			
			// Example: with 10 sheets, 6 cached and 4 fetched, m_RequestCount reaches 0 after 6
			// queue entries and 4 responses, the worker empties the queue, and m_InfoObject ends
			// with 10 entries.
			if( m_RequestCount == 0 &&
				m_WaitingLoadSheetList.Count == 0 &&
				m_GameInfoCommands.Count == m_InfoObject.Count ) {
				// m_DoneLoad is set so the worker loop sees it and exits on its own, and the
				// thread reference is cleared so this block runs once per load.
				lock(m_ThreadLoad) {
					m_DoneLoad = true;
					m_ThreadLoad = null;
				}
				
				// Because the thread reference was cleared, the asset phase starts once per sheet
				// load.
				startPatch();
			}
		}
	}
	
	void OnApplicationQuit()
	{
		// Signals the worker loop to exit so the thread does not keep polling after quit.
		if( m_ThreadLoad != null ) {
			m_DoneLoad = true;
			m_ThreadLoad = null;
		}
		restoreLanguage();
	}
	
	private string getKey(string command)
	{
		return PrefixData + command;
	}
	
	private string getVersionKey(int language, string key)
	{
		return PrefixDataVersion + language.ToString () + "_" + key;
	}
	
	private string getVersionKey(string key)
	{
		return getVersionKey( GameConfig.Language, key);
	}
	
	/// <summary>
	/// Deletes this sheet's stored version for every other language, so after a language change the
	/// version lookup comes back empty, mismatches the server and the cached data, whose key has no
	/// language, is discarded.
	/// </summary>
	private void removeOtherLanguageKey(string key)
	{
		// Covers language indexes 0 to 3.
		for (int i = 0; i < 4; i++) {
			if( i == GameConfig.Language )
			{
				continue;	
			}
			PlayerPrefs.DeleteKey( getVersionKey(i, key));
		}
	}
	
	/**
	 * @brief 인터넷을 통해 테이블 정보를 가져온다.
	 * @return none
	 */
	public void startGetInfo() {
		// Clears loaded sheets, sets the connector's URL and static parameters, and requests the
		// "sheets_info" list with resultSheetList as the callback.
		m_InfoObject.Clear();
		
		// 테이블 정보를 가져온다.
		SYGameInfoConnector.Instance.setServerUrl(GameConfig.getServerInfo().InfoURL);
		SYGameInfoConnector.Instance.setStaticParam("userid", "00");
		SYGameInfoConnector.Instance.setStaticParam("version", GameConfig.getServerInfo().ClientVersion);
		SYGameInfoConnector.Instance.setStaticParam("market", (int)GameConfig.Market);
		SYGameInfoConnector.Instance.setStaticParam("os", GameConfig.OS);
		SYGameInfoConnector.Instance.setStaticParam("language", GameConfig.Language);
		SYGameInfoConnector.Instance.setIsDebug(true);
		WebObject webObject = new WebObject(resultSheetList);
		webObject.setParam("command", "sheets_info");
		SYGameInfoConnector.Instance.request(webObject);
	}
	
	/// <summary>
	/// Acts only on an OK state; any other state leaves everything unchanged and starts nothing
	/// further.
	/// </summary>
	private void resultSheetList(Dictionary<string,object> result) {
		int state = SYDefine.convertObjectToInt(result, "state");
		if( state == (int)SYDefine.eRESULT.OK ) {
			m_GameInfoCommands.Clear ();
			
			Dictionary<string,object> sheets_list = SYDefine.convertObjectToDictionary(result, "info");
			foreach( KeyValuePair<string,object> sheet_info in sheets_list ) {
				string key = getVersionKey( sheet_info.Key );
				string keyValue = PlayerPrefs.GetString( key, string.Empty );
				// Example: stored version "3" and server version "4" differ, so SHEET_item_list is
				// deleted and that sheet is fetched again; the new version is stored either way.
				if( keyValue.Equals(sheet_info.Value.ToString()) == false ) {
					PlayerPrefs.DeleteKey( getKey(sheet_info.Key));

				}
				removeOtherLanguageKey( sheet_info.Key );
				
				PlayerPrefs.SetString( key, sheet_info.Value.ToString() );
				PlayerPrefs.Save();
				
				m_GameInfoCommands.Add(sheet_info.Key);
			}
			
			int invite_block = SYDefine.convertObjectToInt(result, "invite_block");
			// Only a value of 1 hides the promotion code; any other value shows it.
			m_IsHidePromotionCode = invite_block == 1 ? true : false;
			
			requestSheetInfo();
		}
	}
	
	/// <summary>
	/// Called from Update after a worker failure. m_InfoObject holds only sheets parsed so far, so
	/// deleting the cache of every missing sheet, the failed one included, makes requestSheetInfo
	/// fetch those from the network while the others are read again from cache.
	/// </summary>
	private void errorRefreshInfo()
	{
		m_ErrorLoad = false;
		
		foreach( string command in m_GameInfoCommands ) {
			if( m_InfoObject.ContainsKey(command) == false ) {
				PlayerPrefs.DeleteKey( getKey(command) );
			}
		}
		
		m_InfoObject.Clear();
		
		requestSheetInfo();
	}
	
	private void requestSheetInfo() {
		
		// Set before the loop so cached sheets and network replies count down from the full total.
		m_RequestCount = m_GameInfoCommands.Count;
		
		// params array list 생성시간이 오래걸려 thread로 변경함
		m_ThreadLoad = new Thread(threadLoading);
		m_ThreadLoad.Start();
		
		if( progressEvent != null ) {
			progressEvent(0, m_GameInfoCommands.Count );
		}
		
		foreach( string command in m_GameInfoCommands ) {
			string cache = null;
			if( m_Is_Cache ) {
				cache = PlayerPrefs.GetString( getKey(command), string.Empty);
			} else {
				PlayerPrefs.DeleteKey( getKey(command) );	
			}
			
			// A missing key yields an empty string, so both the no-cache and cache-miss paths end
			// in a network request handled by resultInfo.
			if( cache == null || cache.Length == 0 ) {
				WebObject webObject = new WebObject(resultInfo);
				webObject.setParam("command", command);
				SYGameInfoConnector.Instance.request(webObject);
			}  else {
				lock( m_WaitingLoadSheetList ) {
					m_WaitingLoadSheetList.Add( new Dictionary<string, string> { { "command", command }, { "data", cache } } );
				}
				// A cached sheet counts as done at once even though the worker still has to parse
				// it; Update's m_InfoObject count check covers the parsing.
				--m_RequestCount;
				
				if( progressEvent != null ) {
					progressEvent( (m_GameInfoCommands.Count-m_RequestCount), m_GameInfoCommands.Count );
				}
			}
		}
	}
	
	private void resultInfo(Dictionary<string,object> result) {
		// Stores the connector's raw JSON zipped then encrypted, the reverse of the worker's
		// decrypt-then-unzip, so a later run can read it from cache.
		string command = result["command"].ToString();
		string jsonString = SYGameInfoConnector.Instance.JsonResult;

		string zipString = Zipper.ZipString(jsonString);
		string encryptString = aesCrypt.Encrypt(zipString);
		
		PlayerPrefs.SetString( getKey(command), encryptString );
		
		object itemObject = result["info"];
		
		// Indexer assignment, so a repeated reply for the same command overwrites rather than
		// throws.
		m_InfoObject[command] = itemObject;
		--m_RequestCount;
		
		if( progressEvent != null ) {
			progressEvent( (m_GameInfoCommands.Count-m_RequestCount), m_GameInfoCommands.Count );
		}
		
		// PlayerPrefs are written to disk once, when the last outstanding reply arrives, rather
		// than per sheet.
		if( m_RequestCount == 0 ) {
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Busy-polls the queue until m_DoneLoad is set; Count is read without the lock but each entry
	/// is taken and removed under it.
	/// </summary>
	private void threadLoading() {
		m_DoneLoad = false;
		while (true) {
			if(m_DoneLoad) {
				break;
			}
			
			if( m_WaitingLoadSheetList.Count > 0 ) {
				string command = string.Empty;
				string cache = string.Empty;
				
				lock( m_WaitingLoadSheetList ) {
					Dictionary<string, string> load_info = m_WaitingLoadSheetList[0];
					command = load_info["command"];
					cache = load_info["data"];
					m_WaitingLoadSheetList.RemoveAt(0);
				}
				
				if( command.Length == 0 ) continue;
				
				// Decrypt then unzip, matching how resultInfo stored the sheet.
				string decryptString = aesCrypt.Decrypt(cache);
				string unzipString = Zipper.UnzipString(decryptString);
				
				JSONObject jsonObject = new JSONObject( unzipString );
				Dictionary<string, object> resultDic = SYDefine.JsonToDictionary(jsonObject);
				// Cached JSON without "info" ends the worker and flags the error that Update turns
				// into errorRefreshInfo.
				if( resultDic.ContainsKey("info") == false ) {
					m_ErrorLoad = true;
					break;
				}
				
				object itemObject = resultDic["info"];
				lock( m_InfoObject ) {
					// Add throws if the command is already present, so each command must be queued
					// once per load.
					m_InfoObject.Add( command, itemObject );
				}
			}
		}
		
		m_DoneLoad = true;
	}
	
	// 리소스 스왑
	private void changeAtlasPrefab(GameObject originalObj, GameObject newObj)
	{
		// Points the old atlas's replacement at the new one so widgets on the old atlas draw from
		// the new; it returns quietly if either object or component is missing or the replacement
		// is already set.
		if( originalObj == null || newObj == null )
				return;
		
		UIAtlas oldAtlas = originalObj.GetComponent<UIAtlas>();
		if( oldAtlas == null )
			return;

		UIAtlas newAtlas = newObj.GetComponent<UIAtlas>();
		if( newAtlas == null )
			return;

		if( oldAtlas.replacement == newAtlas )
			return;
		
		oldAtlas.replacement = newAtlas;
	}
	/// <summary>
	/// Language 0 and 2 swap the text and tutorial atlases and the font; other languages keep the
	/// defaults.
	/// </summary>
	public void changeLanguage()
	{
		if( m_Is_ResourceLoading == false )
			return;
		
		switch (GameConfig.Language) {
			case 0: 
				{
					changeAtlasPrefab(SYResourceManager.loadAssetGameObject("common", "imgText"), SYResourceManager.loadAssetGameObject("common", "imgText_kr"));
					changeAtlasPrefab(SYResourceManager.loadAssetGameObject("common", "Tutorial"), SYResourceManager.loadAssetGameObject("common", "Tutorial_kr"));
					
					changeFontPrefab(SYResourceManager.load("Font/Font", string.Empty), SYResourceManager.load("Font/NanumGothicExtraBold", string.Empty));

					break;
				}
			case 2:
			{
				changeAtlasPrefab(SYResourceManager.loadAssetGameObject("common", "imgText"), SYResourceManager.loadAssetGameObject("common", "imgText_jp"));
				changeAtlasPrefab(SYResourceManager.loadAssetGameObject("common", "Tutorial"), SYResourceManager.loadAssetGameObject("common", "Tutorial_jp"));
				
				changeFontPrefab(SYResourceManager.load("Font/Font", string.Empty), SYResourceManager.load("Font/HiraginoMinchoStd", string.Empty));
				break;	
			}
		}		
	}
	void changeFontPrefab(GameObject originalObj, GameObject newObj)
	{
		// Same swap as changeAtlasPrefab, applied to UIFont components.
		if( originalObj == null || newObj == null )
				return;
		
		UIFont oldFont = originalObj.GetComponent<UIFont>();
		if( oldFont == null )
			return;

		UIFont newFont = newObj.GetComponent<UIFont>();
		if( newFont == null )
			return;

		if( oldFont.replacement == newFont )
			return;
		
		oldFont.replacement = newFont;
	}
	
	private void restoreLanguage()
	{
	}
	
	/**
	 * @brief 인터넷을 통해 리소스를 가져온다.
	 * @return none
	 */
	public void startPatch() {
		// Setting m_Is_Loading here is what lets the getters return data; this runs from Update
		// and again from the retry popup.
		m_Is_Loading = true;
		
		StartCoroutine(C_startPatch());
	}
	
	private IEnumerator C_startPatch()
	{
		// Caching Maximum Used Space
		Caching.maximumAvailableDiskSpace = 734003200L; // 700 Mega? 1024 Mega == 1 Giga
		// The stored flag makes removeInternalPathAllFile run only until it has been recorded once
		// in PlayerPrefs.
		int Caching_Clean = PlayerPrefs.GetInt("Caching_Clean", 0);
		if( Caching_Clean == 0 )
		{
			SYDefine.removeInternalPathAllFile();
			PlayerPrefs.SetInt("Caching_Clean", 1);
		}
		
		if( checkEvent != null ) {
			checkEvent();
		}
		
		// Development and test servers use a fixed config location; other server types use
		// DownloadManager's default.
		if( GameConfig.ServerType == GameConfig.eServerType.DevelopmentServer ||
		   	GameConfig.ServerType == GameConfig.eServerType.TestServer ) {
			DownloadManager.Instance.loadConfig("http://assets.example/nf_cdn/data/Android/test");
		} else {
			DownloadManager.Instance.loadConfig();	
		}
		
		// Waits for both Unity's cache and DownloadManager's config before reading build states.
		while(!Caching.ready)
			yield return null;
		while (!DownloadManager.Instance.IsReady)
			yield return null;
				
		List<string> sceneCacheList = new List<string>();
		List<string> sceneDownloadList = new List<string>();
		
		// Splits bundles into those whose version is already cached and those that must be
		// downloaded.
		foreach (BundleBuildState buildState in DownloadManager.Instance.BuildStates)
		{
			if (DownloadManager.Instance.IsVersionCached(buildState))
			{
				sceneCacheList.Add(buildState.bundleName);
			}
			else
			{
				sceneDownloadList.Add(buildState.bundleName);
			}
		}
		
		// StartCoroutine runs C_downloadResource up to its first yield, so m_isDownloading is
		// already true when the wait below starts; an empty list starts nothing and the wait ends
		// at once.
		downloadResource(sceneDownloadList, false);
		
		while( m_isDownloading ) {
			yield return null;
		}
		
		if( !m_errorDownload ) {
			// Cached bundles are loaded only after all new downloads succeed.
			downloadResource(sceneCacheList, true);
		}
		
		while( m_isDownloading ) {
			yield return null;
		}
		
		if( m_errorDownload ) {
			// The retry button calls startPatch, rerunning this whole coroutine but not the sheet
			// load.
			showReTryPopup(popupReTry);
		} else {
			// The target is notified only when no sheet requests are outstanding and m_Target is
			// set.
			if( m_RequestCount == 0 ) {
				if( m_Target ) {
					m_Is_ResourceLoading = true;
					
					changeLanguage();
					m_Target.SendMessage(m_Function);
				}
			}
		}

	}
	
	private void downloadResource(List<string> downloadList, bool isCache)
	{
		// With nothing to load no coroutine starts, so the download flags keep their earlier
		// values.
		if( downloadList.Count == 0 ) {
			return ;
		}
		
		
		StartCoroutine( C_downloadResource(downloadList, isCache) );
	}
	
	IEnumerator C_downloadResource(List<string> downloadList, bool isCache)
	{
		// Resets the flags C_startPatch polls and reports 0 progress to the handler for this
		// phase.
		m_isDownloading = true;
		m_errorDownload = false;
		
		if( isCache ) {
			if( cacheEvent != null ) {
				cacheEvent(0);
			}
		} else {
			if( downloadEvent != null ) {
				downloadEvent(0);
			}
		}
		
		foreach (string sceneBundleName in downloadList) {
			DownloadManager.Instance.StartDownload(sceneBundleName + ".assetBundle");
		}
		
		
		bool sceneBundleSucceed = false;
		// Each frame stops at the first bundle not yet available. Example: bundles A and B with A
		// done and B pending leave sceneBundleSucceed false and loop again; if B reports an error,
		// m_errorDownload is set, all downloads stop and the loop ends after this progress report.
		do{
			sceneBundleSucceed = true;
			foreach (string sceneBundleName in downloadList) {
				if (DownloadManager.Instance.getAssetBundle(sceneBundleName + ".assetBundle") == null)
				{
					if (DownloadManager.Instance.GetError(sceneBundleName + ".assetBundle") != null)
					{
						m_errorDownload = true;
						DownloadManager.Instance.StopAll();
						break;
					}	
					
					sceneBundleSucceed = false;
					break;
				}
			}
			
			List<string> sceneBundles = new List<string>();
			foreach (string sceneBundleName in downloadList) {
				sceneBundles.Add(sceneBundleName + ".assetBundle");
			};
			
			// Progress goes to cacheEvent or downloadEvent depending on the phase.
			float progressOfScenes = DownloadManager.Instance.ProgressOfBundles(sceneBundles.ToArray());
			if( isCache ) {
				if( cacheEvent != null ) {
					cacheEvent(progressOfScenes);
				}
			} else {
				if( downloadEvent != null ) {
					downloadEvent(progressOfScenes);
				}
			}
			
			yield return null;
		} while (!sceneBundleSucceed);
		
		// Clearing this ends C_startPatch's wait.
		m_isDownloading = false;
	}
	
	/**
	 * @brief PopupCommon의 재시도 팝업을 화면에 보여준다.
	 * @param _delegate 완료 버튼 콜백
	 * @return none
	 */
	private void showReTryPopup(PopupCommon.popupDelegate _delegate) {
		// Shows the shared popup with server texts looked up by numeric id; its done button calls
		// the given delegate.
		PopupCommon ui = PopupCommon.show();
		
		string message = Define.GetSYServerText(97003);
		string ok = Define.GetSYServerText(97004);
		
		ui.setMessage(message);
		ui.addDoneButton(ok, _delegate);
	}
	
	private void popupReTry( PopupCommon popup ) {
		startPatch();
	}
	
	public void setData(string command, object data) {
		// Overwrites any existing entry, and works before loading finishes.
		m_InfoObject[command] = data;
	}
	
	/**
	 * @brief  command에 해당하는 Info정보를 가져온다.
	 * @param command command. 예 : item_list
	 * @return command에 해당하는 object
	 */
	public object getData(string command) {
		// Returns null before startPatch has run or when the command is not loaded.
		if( m_Is_Loading == false ) {
			return null;
		}
		
		return m_InfoObject.ContainsKey(command) ? m_InfoObject[command] : null;
	}
	
	/**
	 * @brief  command에 해당하는 Info정보를 ArrayList 타입으로 가져온다.
	 * @param command command. 예 : item_list
	 * @return command에 해당하는 ArrayList
	 */
	public ArrayList getDataToArray(string command) {
		// Returns a new empty list when nothing is loaded; a stored value that is not an ArrayList
		// makes the cast throw.
		ArrayList retValue = (ArrayList)getData(command);
		if( retValue == null ) {
			return new ArrayList();
		}
		return retValue;
	}
	
	/**
	 * @brief  command에 해당하는 Info정보를 Dictionary<string, object> 타입으로 가져온다.
	 * @param command command. 예 : item_list
	 * @return command에 해당하는 Dictionary<string, object>
	 */
	public Dictionary<string,object> getDataToDictionary(string command) {
		return (Dictionary<string,object>)getData(command);
	}
	
	/**
	 * @brief  command에 해당하는 Info정보를 숫자 코드로 찾아온다.
	 * @param command command. 예 : item_list
	 * @return command에 해당하는 Dictionary<string, object>
	 */
	public object getInfoByCode(string command, int code) {
		// Unlike getData, the indexer throws if the command is absent; each row's "code" is parsed
		// as an int and the first match is returned.
		if( m_Is_Loading == false ) {
			return null;
		}
		
		ArrayList infos = (ArrayList)m_InfoObject[command];
		foreach (object _object in infos)
		{
			Dictionary<string,object> info = (Dictionary<string, object>)_object;
			if (int.Parse(info["code"].ToString()) == code) {
				return info;
			}
		}
		
		return null;
	}
	
	/**
	 * @brief  command에 해당하는 Info정보를 Dictionary<string, object> 타입으로 가져온다.
	 * @param command command. 예 : item_list
	 * @return command에 해당하는 Dictionary<string, object>
	 */
	public Dictionary<string,object> getInfoByID(string command, string id) {
		// These typed lookups all go through getInfoByAnyKey and differ only in which field of the
		// row is matched.
		return (Dictionary<string, object>)getInfoByAnyKey(command, id, "id");
	}
	
	/**
	 * @brief  캐릭터정보를 Dictionary<string, object> 타입으로 가져온다.
	 * @param id character_id
	 * @return Dictionary<string, object>
	 */
	public Dictionary<string,object> getInfoByCharacterID(string command, string id) {
		return (Dictionary<string, object>)getInfoByAnyKey(command, id, "character_id");
	}
	
	/**
	 * @brief  JOB 정보를 Dictionary<string, object> 타입으로 가져온다.
	 * @param id job_id
	 * @return Dictionary<string, object> 
	 */
	public Dictionary<string,object> getInfoByJobID(string command, string id) {
		return (Dictionary<string, object>)getInfoByAnyKey(command, id, "job_id");
	}
	
	/**
	 * @brief  장비 정보를 Dictionary<string, object> 타입으로 가져온다.
	 * @param id weapon_id
	 * @return Dictionary<string, object> 
	 */
	public Dictionary<string,object> getInfoByEquipID(string command, string id) {
		return (Dictionary<string, object>)getInfoByAnyKey(command, id, "weapon_id");
	}
	
	public Dictionary<string,object> getInfoByItemID(string command, string id) {
		return (Dictionary<string, object>)getInfoByAnyKey(command, id, "item_id");
	}
	
	/**
	 * @brief  액티브스킬 정보를 Dictionary<string, object> 타입으로 가져온다.
	 * @param id skill_id
	 * @return Dictionary<string, object> 
	 */
	public Dictionary<string,object> getInfoByActiveSkillID(string command, string id) {
		return (Dictionary<string, object>)getInfoByAnyKey(command, id, "skill_id");
	}
	
	/**
	 * @brief  장비스킬 정보를 Dictionary<string, object> 타입으로 가져온다.
	 * @param id skill_id
	 * @return Dictionary<string, object>
	 */
	public Dictionary<string,object> getInfoByEquipSkillID(string command, string id) {
		// Uses the same "skill_id" field as getInfoByActiveSkillID; only the command passed in
		// tells them apart.
		return (Dictionary<string, object>)getInfoByAnyKey(command, id, "skill_id");
	}
	
	public Dictionary<string,object> getInfoByStoryID(string id) {
		return (Dictionary<string, object>)getInfoByAnyKey("story_list", id, "story_id");
	}
	
	/**
	 * @brief  모션 정보를 Dictionary<string, object> 타입으로 가져온다.
	 * @param job_id weapon_id gender
	 * @return Dictionary<string, object>
	 */
	public Dictionary<string,object> getInfoByMotion(string job_id, string weapon_id, string gender) {
		// When both job_id and gender are given, a row must match job, weapon and gender;
		// otherwise the first row with the weapon_id alone is returned.
		if( m_Is_Loading == false ) {
			return null;
		}
		
		ArrayList motions = (ArrayList)m_InfoObject["motion_list"];
		if( job_id.Length > 0 && gender.Length > 0 ) {
			foreach( object obj in motions ) {
				Dictionary<string, object> info = (Dictionary<string, object>)obj;
				if( job_id.Equals( info["job_id"].ToString() ) &&
				   	weapon_id.Equals( info["weapon_id"].ToString() ) &&
					gender.Equals( info["gender"].ToString() ) ) {
					return info;
				}
			}
		} else {
			foreach( object obj in motions ) {
				Dictionary<string, object> info = (Dictionary<string, object>)obj;
				if( weapon_id.Equals( info["weapon_id"].ToString() ) ) {
					return info;	
				}
			}
		}
		
		return null;
	}
	
	/**
	 * @brief  command에 해당하는 Info정보를 열쇠를 가지고 찾아온다.
	 * @param command command
	 * @param id 검색할 ID
	 * @param key 선택한 커맨드의 열쇠
	 * @return Dictionary<string, object>
	 */
	public object getInfoByAnyKey(string command, string id, string key) {
		
		// Scans the sheet's rows in order, compares id with the string form of each row's key
		// field and returns the first match, or null if none match.
		if( m_Is_Loading == false ) {
			return null;
		}
		
		ArrayList infos = (ArrayList)m_InfoObject[command];
		foreach (object _object in infos)
		{
			Dictionary<string,object> info = (Dictionary<string, object>)_object;
			if( id.Equals(info[key].ToString()) ) {
				return info;
			}
		}
		
		return null;
	}
	
	/**
	 * @brief  command에 해당하는 Info정보를 key를 가지고 찾아온다.
	 * @param command command. 예 : item_list
	 * @param key key
	 * @see SYGameInfoManager-getInfoByCode
	 * @see SYGameInfoManager-getInfoByID
	 * @return Dictionary<string, object> or object
	 */
	public object getInfoByKey( string command, string key ) {
		// Used for sheets stored as a single dictionary rather than a list; a missing command or
		// key throws.
		if( m_Is_Loading == false ) {
			return null;
		}
		
		Dictionary<string, object> info = (Dictionary<string, object>)m_InfoObject[command];
		
		return info[key];
	}
	/**
	 * @brief  mission_list 정보를 ArrayList 타입으로 가져온다.
	 * @return ArrayList
	 */
	public ArrayList GetMissionUIInfo()
	{
		// Does not check m_Is_Loading and throws if mission_list is not loaded.
		return (ArrayList)m_InfoObject["mission_list"];
	}
	
	/**
	 * @brief  MissinList 정보를 Dictionary<string, object> 타입으로 가져온다.
	 * @param id area_id
	 * @return Dictionary<string, object>
	 */
	public Dictionary<string,object> getInfoByMissionID(string id) {
		// Returns only the first row for the area; getListByMissionID returns all of them.
		return (Dictionary<string, object>)getInfoByAnyKey("mission_list", id, "area_id");
	}
	
	/**
	 * @brief  MissinList 정보를 List<Dictionary<string, object>> 타입으로 가져온다.
	 * @param area_id area_id
	 * @return List<Dictionary<string, object>>
	 */
	public List<Dictionary<string, object>> getListByMissionID( string area_id )
	{
		// Collects every mission_list row whose area_id matches, in sheet order.
		List<Dictionary<string, object>> infos = new List<Dictionary<string, object>>();
		ArrayList datas = (ArrayList)getData( "mission_list" );
		foreach (Dictionary<string, object> info in datas) {
			string id = SYDefine.convertObjectToString(info, "area_id");
			if( area_id.Equals( id ) ) {
				infos.Add( info );	
			}
		}
		
		return infos;
	}
}
