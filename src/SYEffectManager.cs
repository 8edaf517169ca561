/*
 * Shows one full-screen effect at a time across three layers: a main effect layer plus top and
 * bottom tk2d layers. pushEffect first clears everything through closeAll and shows a shared black
 * backdrop behind the main layer. It then picks up to three prefabs for the Effect_Index and adds
 * each to its layer, initialising it with the caller's dictionary; the main prefab also receives
 * the tk2d instances it was paired with. close removes the tracked instances and hides the layers,
 * and EffectClose reports whether none remain. AddTopEffect and closeTopEffect manage extra
 * top-layer objects whose visibility follows the open popup count.
 */
using UnityEngine;
using System.Collections.Generic;


public class SYEffectManager : MonoBehaviour {
	static SYEffectManager s_instance = null;
	public static SYEffectManager Instance
	{
		get 
		{
			if( !s_instance )
			{
				s_instance = GameObject.FindObjectOfType (typeof (SYEffectManager)) as SYEffectManager;
				
				if (!s_instance)
				{
					s_instance = new GameObject("SYEffectManager").AddComponent<SYEffectManager>();
				}
			}
			return s_instance; 
		}
	}
	
	void Start()
	{
		s_instance = this;
		DontDestroyOnLoad(this);
		// closeAll dereferences all three layer fields, so they must be assigned before Start
		// runs; it also leaves every layer hidden at startup.
		closeAll();
	}

	/// <summary>
	/// These layer fields are never assigned in this class but are read by every public method.
	/// </summary>
	public SYLayer m_tk2dEffectTopLayer;
	public SYLayer m_EffectLayer;
	public SYLayer m_tk2dEffectBottomLayer;
	Effect_Index m_now_effect_index;
	GameObject m_now_tk2dlayerTop_Effect;
	GameObject m_now_layer_Effect;
	GameObject m_now_tk2dlayerBottom_Effect;
	/// <summary>
	/// The backdrop is created on the first push and reused. m_spriteBlackColor keeps its prefab
	/// colour so each push can restore it after a bottom effect has made it transparent.
	/// </summary>
	GameObject spriteBlack = null;
	Color m_spriteBlackColor;
	
	void Update () {
	}



	public void pushEffect(Effect_Index index){ pushEffect(index, null); }
	public void pushEffect(Effect_Index index, Dictionary<string, object> _dic){
		// Clearing first means a new effect replaces any effect that is showing rather than
		// stacking on it.
		closeAll();

			if(spriteBlack == null){
				spriteBlack = Define.Load("prefab_first/sprite_black",m_EffectLayer.transform,Vector3.zero, Vector3.one);
				UIPanel panel = spriteBlack.GetComponent<UIPanel>();
				// Placed 10 depth units below the effect layer's panel so the backdrop draws under
				// the effect, e.g. a layer depth of 50 puts the backdrop at 40.
				panel.depth = m_EffectLayer.gameObject.GetComponent<UIPanel>().depth-10;
				m_spriteBlackColor = spriteBlack.GetComponent<UISprite>().color;
			}

			spriteBlack.SetActive (true);
			spriteBlack.GetComponent<UISprite>().color = m_spriteBlackColor;
			m_EffectLayer.gameObject.SetActive(true);
			// The top layer is hidden here and turned back on only if the chosen index has a top
			// tk2d prefab.
			m_tk2dEffectTopLayer.gameObject.SetActive(false);

			GameObject prefab = null;	
			GameObject tk2dPrefab = null;
			GameObject tk2dBottomPrefab = null;
			// Each case may set a main, a top and a bottom prefab. An index with no case leaves
			// all three null, so only the backdrop and the empty effect layer are shown.
			switch(index)
			{
			case (Effect_Index.Battle_Lose): 
				prefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectBattleLose");
				tk2dBottomPrefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectBattleLose_tk2d");
				break;
			case (Effect_Index.Battle_MissionTitle): 
				prefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectBattleMissionTitle");
				break;
			case (Effect_Index.Battle_Start): 
				tk2dBottomPrefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectBattleStart_tk2d");
				break;
			case (Effect_Index.Battle_State): 
				prefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectBattleState");
				break;
			case (Effect_Index.Battle_Win): 
				prefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectBattleWin");
				tk2dPrefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectBattleWin_tk2d");
				break;
			case (Effect_Index.BossEncounter):	
				tk2dPrefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectBossEncounter");
				break;
			case (Effect_Index.Raid):
				prefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectRaidInfo");
				tk2dBottomPrefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectRaidInfo_tk2d");
			break;
			case (Effect_Index.Raid_Failure):
				// These cases drop the black backdrop so the scene behind stays visible.
				spriteBlack.SetActive(false);
				prefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectRaidDamage");
			break;
			case (Effect_Index.Riad_RaidRescueRequest):
				spriteBlack.SetActive(false);
				prefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectRaidRescueRequest");
			break;
			case (Effect_Index.Raid_Win):
				prefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectRaidWin");
				tk2dPrefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectBattleWin_tk2d");
			break;	
			case (Effect_Index.Raid_BossKill):
				prefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectRaidBossKill");
				tk2dBottomPrefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectRaidBossKill_tk2d");
			break;
			case (Effect_Index.PVP_Win): 
				prefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectPvpWin");
				tk2dPrefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectBattleWin_tk2d");
				break;
			case (Effect_Index.PVP_Lose):
				prefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectPvpLose");
				tk2dPrefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectBattleLose_tk2d");
			break;
			
			// Every smithy case shares the EffectSmithy main prefab and differs only in its bottom
			// tk2d prefab.
			case (Effect_Index.Smithy_EquipGacha):
				prefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectSmithy");
				tk2dBottomPrefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectGachaEquip_tk2d");
				spriteBlack.gameObject.SetActive(false);
				break;
			case (Effect_Index.Smithy_GachaItem):
				prefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectSmithy");
				tk2dBottomPrefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectGachaItem_tk2d");
				spriteBlack.gameObject.SetActive(false);
				break;
			case (Effect_Index.Smithy_EquipEnchant):
				prefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectSmithy");
				tk2dBottomPrefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectEnchantEquip_tk2d");
				spriteBlack.gameObject.SetActive(false);
				break;
			case (Effect_Index.Smithy_EquipEvolve):
				prefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectSmithy");
				tk2dBottomPrefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectEvolveEquip_tk2d");
				spriteBlack.gameObject.SetActive(false);
				break;
			case (Effect_Index.Smithy_Exchange):
				prefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectSmithy");
				tk2dBottomPrefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectExchange_tk2d");
				spriteBlack.gameObject.SetActive(false);
				break;
			case (Effect_Index.Smithy_JobEnchant):
				prefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectSmithy");
				tk2dBottomPrefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectEnchantJob_tk2d_1");
				spriteBlack.gameObject.SetActive(false);
				break;
			case (Effect_Index.Smithy_EnchantEquipSkill):
				prefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectSmithy");
				tk2dBottomPrefab = SYResourceManager.loadAssetGameObject("ui_smithy", "EffectEnchantEquipSkill_tk2d");
				spriteBlack.gameObject.SetActive(false);
				break;

			case (Effect_Index.EffectBlack):
				prefab = SYResourceManager.loadAssetGameObject("effect_common", "EffectBlack");

				break;
			case (Effect_Index.EffectWhite):
				prefab = SYResourceManager.loadAssetGameObject("effect_common", "EffectWhite");

				break;
			case (Effect_Index.DbaestOpen):	
				prefab = SYResourceManager.loadAssetGameObject ("ui_game", "EffectRaidOpen");
				break;
			case (Effect_Index.EffectGiftreceive):	
				prefab = SYResourceManager.loadAssetGameObject ("ui_etc", "EffectGiftreceive");
				break;
			case (Effect_Index.EffectCommonMessage):	
				prefab = SYResourceManager.loadAssetGameObject ("effect_common", "EffectCommonMessage");
				break;
			}
			m_now_effect_index = index;
			// Unity's object truth test is false when the asset load returned null, so that layer
			// stays hidden.
			if(tk2dPrefab)
			{
				m_tk2dEffectTopLayer.gameObject.SetActive(true);
				m_now_tk2dlayerTop_Effect = m_tk2dEffectTopLayer.addChild(tk2dPrefab);
				if(_dic != null){
					m_now_tk2dlayerTop_Effect.GetComponent<SYLayer>().init(_dic);
				}else{
					m_now_tk2dlayerTop_Effect.GetComponent<SYLayer>().init();
				}
			}

			if(tk2dBottomPrefab)
			{
				m_tk2dEffectBottomLayer.gameObject.SetActive(true);
				m_now_tk2dlayerBottom_Effect = m_tk2dEffectBottomLayer.addChild(tk2dBottomPrefab);
				if(_dic != null){
					m_now_tk2dlayerBottom_Effect.GetComponent<SYLayer>().init(_dic);
				}else{
					m_now_tk2dlayerBottom_Effect.GetComponent<SYLayer>().init();
				}
				
				// A bottom effect makes the backdrop fully transparent; Battle_Start, for example,
				// shows only its tk2d effect with nothing dimmed. The next push restores the saved
				// colour.
				Color color = new Color(0f, 0f, 0f, 0f);
				spriteBlack.GetComponent<UISprite>().color = color;
			}
			if(prefab)
			{
				m_now_layer_Effect = m_EffectLayer.addChild(prefab);
				if(_dic != null){
					// The caller's dictionary, already passed to the tk2d inits, is extended with
					// the tk2d instances. It must therefore not already hold tk2dObjTop or
					// tk2dObjBottom, which Dictionary.Add would reject with an exception.
					if(tk2dPrefab)
					{
						_dic.Add("tk2dObjTop",m_now_tk2dlayerTop_Effect);
					}
					if(tk2dBottomPrefab)
					{
						_dic.Add("tk2dObjBottom",m_now_tk2dlayerBottom_Effect);
					}
					m_now_layer_Effect.GetComponent<SYLayer>().init(_dic);
				}else{
					// Without a caller dictionary, one is built only to carry the tk2d instances;
					// if none were made, the no-argument init is used instead.
					_dic = new Dictionary<string, object>();
					if(tk2dPrefab)
					{
						_dic.Add("tk2dObjTop",m_now_tk2dlayerTop_Effect);
					}
					if(tk2dBottomPrefab)
					{
						_dic.Add("tk2dObjBottom",m_now_tk2dlayerBottom_Effect);
					}
					if(_dic.Count > 0){
						m_now_layer_Effect.GetComponent<SYLayer>().init(_dic);
					}else{
						m_now_layer_Effect.GetComponent<SYLayer>().init();
					}
				}
			
			}
	}

	public GameObject AddTopEffect(string _type, string _path, Vector3 _pos){
		m_tk2dEffectTopLayer.gameObject.SetActive(true);
		GameObject prefab = SYResourceManager.loadAssetResourcesGameObject(_type,_path, m_tk2dEffectTopLayer.transform, _pos, Vector3.one );

		// After loading into the layer, the layer stays visible only while no popup is open (count
		// 0). If the popup list is null, the layer is shown.
		if(SYPopupManager.Instance.getNow_layer_PopupList != null){
			int popupCount = SYPopupManager.Instance.getNow_layer_PopupList.Count;
			bool isActive = popupCount == 0 ? true : false;
			m_tk2dEffectTopLayer.gameObject.SetActive(isActive); 
		}else{
			m_tk2dEffectTopLayer.gameObject.SetActive(true);
		}


		return prefab;
	}

	public void TopEffectSetActive(bool _active){
		m_tk2dEffectTopLayer.gameObject.SetActive(_active);
	}

	/// <summary>
	/// Removes every top-layer child, including objects added by AddTopEffect, not only the tracked
	/// top effect.
	/// </summary>
	public void closeTopEffect(){
		m_tk2dEffectTopLayer.removeAllChild();
		m_tk2dEffectTopLayer.gameObject.SetActive(false);
	}

	public void closeAll()
	{
		m_EffectLayer.removeAllChild();
		m_now_layer_Effect = null;
		m_EffectLayer.gameObject.SetActive(false);
		m_tk2dEffectTopLayer.removeAllChild();
		m_now_tk2dlayerTop_Effect = null;
		m_tk2dEffectTopLayer.gameObject.SetActive(false);
		m_tk2dEffectBottomLayer.removeAllChild();
		m_now_tk2dlayerBottom_Effect = null;
		m_tk2dEffectBottomLayer.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only the tracked instances are removed; other children of the layers stay in place.
	/// </summary>
	public void close()
	{

		if(m_now_layer_Effect)
		{
			m_now_layer_Effect.GetComponent<SYLayer>().removeChildFromParent();
		}
		m_now_layer_Effect = null;
		m_EffectLayer.gameObject.SetActive(false);
		if(m_now_tk2dlayerTop_Effect)
		{
			m_now_tk2dlayerTop_Effect.GetComponent<SYLayer>().removeChildFromParent();
			m_now_tk2dlayerTop_Effect = null;
			m_tk2dEffectTopLayer.gameObject.SetActive(false);
		}else if(SYPopupManager.Instance.getNow_layer_PopupList != null){
			int popupCount = SYPopupManager.Instance.getNow_layer_PopupList.Count;
			bool isActive = popupCount == 0 ? true : false;
			TopEffectSetActive(isActive);
		}
		if(m_now_tk2dlayerBottom_Effect)
		{
			m_now_tk2dlayerBottom_Effect.GetComponent<SYLayer>().removeChildFromParent();
		}
		m_now_tk2dlayerBottom_Effect = null;
		m_tk2dEffectBottomLayer.gameObject.SetActive(false);
	}

	public bool EffectClose(){
		// True means no effect instance is tracked, e.g. after close or closeAll; if any one of
		// the three is still present, the result is false.
		if(!m_now_layer_Effect && !m_now_tk2dlayerTop_Effect && !m_now_tk2dlayerBottom_Effect){
			return true;
		}else{
			return false;
		}
	}



}
