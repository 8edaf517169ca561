/*
 * Shows a shared loading overlay and loads the prefabs a screen needs from downloaded asset
 * bundles before switching to that screen. runLoadingScene records the target layer, shows the
 * overlay through a retain count and starts one coroutine per asset. Each coroutine lowers
 * m_LoadingCount, and the last one, after a short delay, pushes or replaces the layer through
 * SYSceneManager and releases the overlay. The push and dictionary variants set their fields after
 * calling runLoadingScene, which first resets them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SYLoadingManager : MonoBehaviour {	
	public GameObject m_LoadingObject;
	
	// singleton
	private static SYLoadingManager s_instance = null;	
	/// <summary>
	/// Nesting count for startLoading and endLoading: two starts and one end leave the overlay up.
	/// </summary>
	private int m_retainCount;
	private float m_loadingTime;

	private Layer_Index m_Scene_Index;
	private Dictionary<string, object> m_paramDictionary;
	private bool m_IsPushScene;
	
	/// <summary>
	/// Loads still running; the screen is switched when it returns to zero.
	/// </summary>
	private int m_LoadingCount;
	
	public static SYLoadingManager Instance
	{
		get
		{
			if( s_instance == false )
			{
				s_instance = (SYLoadingManager)FindObjectOfType(typeof(SYLoadingManager));
				if( s_instance == false )
				{
					s_instance = new GameObject("SYLoadingManager").AddComponent<SYLoadingManager>();
				}
			}
			return s_instance;
		}
	}

	void Start()
	{
		s_instance = this;
		DontDestroyOnLoad(this);	
	}
	
	public void startLoading(){
		// The overlay is added only on the change from 0 to 1.
		m_retainCount++;
		if (m_retainCount == 1) {
			
			SYSceneManager.Instance.m_LoadingLayer.addChild(m_LoadingObject, 0);
			
			m_loadingTime = Time.time;
		}
	}
	
	public void endLoading(){	
		m_retainCount--;
		// On the return to zero every child of the loading layer is removed, not only the overlay.
		if (m_retainCount == 0) {

			SYSceneManager.Instance.m_LoadingLayer.removeAllChild();
		}
	}
	
	public void runLoadingSceneWithDictionary(Layer_Index type, Dictionary<string, object> dic) {
		runLoadingScene(type);
		// Set after runLoadingScene resets it; this holds because each load coroutine waits at
		// least a frame before endLoadingScene reads it.
		m_paramDictionary = dic;
	}
	
	public void runLoadingPushScene(Layer_Index type){
		runLoadingScene(type);
		m_IsPushScene = true;
	}
	
	public void runLoadingPushSceneWithDictionary(Layer_Index type, Dictionary<string, object> dic){
		runLoadingScene(type);
		m_IsPushScene = true;
		m_paramDictionary = dic;
	}
	
	public void runLoadingScene(Layer_Index type) {
		m_paramDictionary = null;
		m_IsPushScene = false;
	
		m_Scene_Index = type;
		startLoading();
		
		// Frees unused resources before the new screen's assets are loaded.
		SYResourceManager.removeUnused();
		
		// Reset here, then raised once by each LoadAsync call below.
		m_LoadingCount = 0;
		switch (type) {
		case Layer_Index.Main:
			LoadAsync("ui_main", "MainUI", typeof(GameObject));
			LoadAsync("ui_main", "MainBG", typeof(GameObject));
			break;
		case Layer_Index.Mission:
			LoadAsync("ui_game" , "GameUI", typeof(GameObject));
			// The background prefab name comes from the current mission's background in game
			// logic.
			LoadAsync("bg_game", "GameBG_" + SYGameLogicProcess.Instance.MissionBg, typeof(GameObject));
			break;
		case Layer_Index.Story:
			LoadAsync("ui_story", "StoryUI", typeof(GameObject));
			LoadAsync("bg_game", "GameBG_" + SYGameLogicProcess.Instance.MissionBg, typeof(GameObject));
			break;
		case Layer_Index.TutorialUI:
			LoadAsync("ui_tutorial", "TutorialUI", typeof(GameObject));
			LoadAsync("bg_game", "GameBG_1_1", typeof(GameObject));
			break;
		case Layer_Index.Pvp:
			LoadAsync("ui_game", "PvpUI", typeof(GameObject));
			LoadAsync("ui_game", "PvpUI_tk2d", typeof(GameObject));
			LoadAsync("ui_main", "MainBG", typeof(GameObject));
			break;
		case Layer_Index.BattlePVP:
			LoadAsync("ui_game", "Pvp_BattleUI", typeof(GameObject));
			LoadAsync("bg_game", "GameBG_1_1", typeof(GameObject));
			break;
		case Layer_Index.Raid:
			LoadAsync("ui_game", "RaidUI", typeof(GameObject));
			LoadAsync("ui_game", "RaidBG", typeof(GameObject));
			break;
		case Layer_Index.WoldMap: 
			LoadAsync("ui_worldmap", "MissionWorldMap", typeof(GameObject));
			break;
		case Layer_Index.Smithy:
			LoadAsync("ui_smithy", "SmithyUI", typeof(GameObject));
			LoadAsync("ui_smithy", "SmithyBG", typeof(GameObject));
			LoadAsync("ui_smithy", "SmithyUI_tk2d", typeof(GameObject));
			break;
		case Layer_Index.BattleEnterCheck:
			LoadAsync("ui_game", "MissionEnterCheckUI", typeof(GameObject));
			LoadAsync("ui_game", "MissionEnterCheckUI_tk2d", typeof(GameObject));
			break;
		case Layer_Index.Info:
			LoadAsync("ui_status", "Status_InfoUI", typeof(GameObject));
			LoadAsync("ui_status", "Status_InfoUI_tk2d", typeof(GameObject));
			LoadAsync("ui_main", "MainBG", typeof(GameObject));
			break;
		default:
			break;
		}
		
		// The character bundle is loaded for every layer, so even the default case, which starts
		// no other load, still reaches endLoadingScene.
		loadingCharacter();
	}

	
	
	private void loadingCharacter()
	{
		LoadAsync("spine_character", "CHARACTER", typeof(GameObject));
	}
	
	private void endLoadingScene() {
		// Push keeps the current layer under the new one; replace swaps it out. The parameter
		// dictionary is passed only when one was given.
		if( m_IsPushScene ) {
			if( m_paramDictionary != null ) {
				SYSceneManager.Instance.pushLayer(m_Scene_Index, m_paramDictionary);
			} else {
				SYSceneManager.Instance.pushLayer(m_Scene_Index);
			}
		} else {
			if( m_paramDictionary != null ) {
				SYSceneManager.Instance.replaceLayer(m_Scene_Index, m_paramDictionary);
			} else {
				SYSceneManager.Instance.replaceLayer(m_Scene_Index);
			}
		}
		
		// Balances the startLoading call made by runLoadingScene.
		endLoading();
	}
	
	private void LoadAsync( string bundleID, string id, Type type )
	{
		// Every coroutine yields a frame before lowering the count, so all increments happen first
		// and the count cannot reach zero partway through runLoadingScene.
		m_LoadingCount ++;
		
		StartCoroutine( C_prefabLoad(bundleID, id, type) );
	}
	
	private IEnumerator C_prefabLoad( string bundleID, string id, Type type )
	{
		// Assets already held by SYResourceManager skip loading but still decrement the count, so
		// a fully cached scene completes on the next frame.
		yield return null;
		if (!SYResourceManager.ContainsKey(bundleID, id))
		{
			// The bundle comes from DownloadManager, which must already hold it from the patch
			// phase.
			AssetBundle bundle = DownloadManager.Instance.getAssetBundle(bundleID + ".assetBundle");

			AssetBundleRequest request = bundle.LoadAsync(id, type);
			yield return request;
			
			
			// Only GameObject prefabs are fetched through SYResourceManager and given the warm-up
			// instance below.
			if( type == typeof(GameObject) ) {
				GameObject obj = (SYResourceManager.loadAssetObject (bundleID, id, type) as GameObject);
				
				// cache 시 속도는 빠르지만 animation이나 NGUI 컴포넌트의 초기화 등으로 인해 초기 로딩 시 버벅 거림이 발생함.. 초반에 보여지는 화면에 대한 리소스인 경우 미리 init을 해주어야함
				// 미리 생성시 기타 이미지들은 모두 지워지고 필요없는 textlabel만 생성됨 - 성능 차이 확인 필요
				GameObject.DestroyImmediate(GameObject.Instantiate(obj));
			}
		}
		
		
		m_LoadingCount --;
		if( m_LoadingCount == 0 ) {
			// Waits 0.1 seconds after the last load before switching the layer.
			yield return new WaitForSeconds(0.1f);
			
			endLoadingScene();
		}
	}
}
