/*
 * Sound and notification settings popup. init loads the current volumes into disabled sliders;
 * initUI sets button sprites, re-enables the sliders, switches both sound channels on, plays the
 * music for the current layer and reads the toggle states. Volume changes and the effect and AP
 * toggles apply at once, while volumes and the event, arena and notice toggles are only saved in
 * OnCancelClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupOptionUI : SYLayer_Popup
{
	public UISlider sliderBgm;
	public UISlider sliderEffect;

	public OptionBtuuon effect;
	public OptionBtuuon apRecovery;
	public OptionBtuuon events;
	public OptionBtuuon battleArena;
	public OptionBtuuon management;
	
	/// <summary>
	/// Working copies of the settings; the last three push flags are compared with SYMainManager on
	/// close to decide whether to notify the server.
	/// </summary>
	float bgmVolume;
	float effectVolume;

	bool effectValue;
	bool apRecoveryValue;
	bool eventsValue;
	bool battleArenaValue;
	bool managementValue;

	public override void init()
	{		
		// Chained assignment: the stored volume and the slider start from the same SoundManager
		// value.
		sliderBgm.value = bgmVolume = SoundManager.Instance.GetBgmVolume();
		sliderEffect.value = effectVolume = SoundManager.Instance.GetEffectVolume();
		
		sliderBgm.enabled = false;
		sliderEffect.enabled = false;
		
		base.init();
	}

	public override void initUI()
	{
		effect.SetSpriteName("basebutton_02_m", "basebutton_04_m", "basebutton_01_m", "basebutton_04_m");
		apRecovery.SetSpriteName("basebutton_02", "basebutton_04", "basebutton_01", "basebutton_04");
		events.SetSpriteName("basebutton_02", "basebutton_04", "basebutton_01", "basebutton_04");
		battleArena.SetSpriteName("basebutton_02", "basebutton_04", "basebutton_01", "basebutton_04");
		management.SetSpriteName("basebutton_02", "basebutton_04", "basebutton_01", "basebutton_04"); 
		
		sliderBgm.enabled = true;
		sliderEffect.enabled = true;
		
		// Both channels are switched on while the popup is open; OnCancelClick switches off any
		// channel whose volume is then exactly 0.
		SoundManager.Instance.SoundSettingBgm(true);
		SoundManager.Instance.SoundSettingEffect (true);
		
		switch(SYSceneManager.Instance.nowLayerIndex)
		{
		case Layer_Index.Loading:
		case Layer_Index.Main:
		case Layer_Index.Info:
		case Layer_Index.Inven:
		case Layer_Index.Status:
		case Layer_Index.Quest:
		case Layer_Index.RaidList:
		case Layer_Index.Raid_BeastUI:
		case Layer_Index.Friends:
		case Layer_Index.Invite:
		case Layer_Index.Gift:
		case Layer_Index.Story:
			SoundManager.Instance.PlayBgm(SoundManager.SoundBGM.Main);
			break;		
		case Layer_Index.Smithy:
			SoundManager.Instance.PlayBgm(SoundManager.SoundBGM.BlackSmith);
			break;
		case Layer_Index.Clan:
		case Layer_Index.Exchange:
			SoundManager.Instance.PlayBgm(SoundManager.SoundBGM.Guild);
			break;
		// Only Smithy and Clan or Exchange pick other music; every other layer, listed or not,
		// gets the Main track.
		default: 
			SoundManager.Instance.PlayBgm(SoundManager.SoundBGM.Main);
			break;
		}
		
		effectValue = SYMainManager.Instance.IsShowEffect;
		apRecoveryValue = SYMainManager.Instance.IsPushAP;
		eventsValue = SYMainManager.Instance.IsPushEvent;
		battleArenaValue = SYMainManager.Instance.IsPushArena;
		managementValue = SYMainManager.Instance.IsPushNotice;
		
		// Must follow the SetSpriteName calls above, since SetButton reads the sprite names they
		// store.
		effect.SetButton(effectValue);
		apRecovery.SetButton(apRecoveryValue);
		events.SetButton(eventsValue);
		battleArena.SetButton(battleArenaValue);
		management.SetButton(managementValue);
	}

	public void OnValueChangeBGM()
	{
		// Applied to SoundManager while the slider moves; PlayerPrefs are written only on close.
		bgmVolume = sliderBgm.value;
		SoundManager.Instance.SetBgmVolume(bgmVolume);
	}
	
	public void OnValueChangeEFFECT()
	{
		effectVolume = sliderEffect.value;
		SoundManager.Instance.SetEffectVolume(effectVolume);
	}

	#region Button Event

	void OnEffectOnClick()
	{
		// Pressing the already active side does nothing; the same guard repeats for each toggle
		// below.
		if (effectValue) return;

		effectValue = true;
		effect.SetButton(effectValue);
		// Effect and AP flags go to SYMainManager immediately, unlike the event, arena and notice
		// flags.
		SYMainManager.Instance.IsShowEffect = effectValue;
	}

	void OnEffectOffClick()
	{
		if (!effectValue) return;

		effectValue = false;
		effect.SetButton(effectValue);
		SYMainManager.Instance.IsShowEffect = effectValue;
	}
	
	void OnApRecoveryOnClick()
	{
		if (apRecoveryValue) return;
		
		apRecoveryValue = true;
		apRecovery.SetButton(apRecoveryValue);
		SYMainManager.Instance.IsPushAP = apRecoveryValue;
	}
	
	void OnApRecoveryOffClick()
	{
		if (!apRecoveryValue) return;

		apRecoveryValue = false;
		apRecovery.SetButton(apRecoveryValue);
		SYMainManager.Instance.IsPushAP = apRecoveryValue;
	}

	void OnEventsOnClick()
	{
		if (eventsValue) return;

		// Only the local copy and button change here; SYMainManager gets the value on close.
		eventsValue = true;
		events.SetButton(eventsValue);
	}

	void OnEventsOffClick()
	{
		if (!eventsValue) return;

		eventsValue = false;
		events.SetButton(eventsValue);
	}

	void OnBattleArenaOnClick()
	{
		if (battleArenaValue) return;
		
		battleArenaValue = true;
		battleArena.SetButton(battleArenaValue);
	}
	
	void OnBattleArenaOffClick()
	{
		if (!battleArenaValue) return;
		
		battleArenaValue = false;
		battleArena.SetButton(battleArenaValue);
	}

	void OnManagementOnClick()
	{
		if (managementValue) return;
		
		managementValue = true;
		management.SetButton(managementValue);
	}
	
	void OnManagementOffClick()
	{
		if (!managementValue) return;

		managementValue = false;
		management.SetButton(managementValue);
	}

	void OnPushClick()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();

		// Opens a web page under the configured server's PageURL.
		param.Add("webPath", GameConfig.getServerInfo().PageURL + "xe/index.php?mid=faq_pEFX71&category=208");
		
		SYPopupManager.Instance.pushPopup(Popup_Index.PopupWeb,param);
	}
	#endregion

	
	public override void OnCancelClick()
	{
		PlayerPrefs.SetFloat("Option_BGMVolume", bgmVolume);
		PlayerPrefs.SetFloat("Option_EFFECTVolume", effectVolume);

		// The "Y"/"N" flags mirror whether each volume is nonzero, e.g. volume 0 saves "N".
		PlayerPrefs.SetString("SoundBgm", bgmVolume == 0 ? "N" : "Y");
		PlayerPrefs.SetString("SoundEffect", effectVolume == 0 ? "N" : "Y");
		
		SoundManager.Instance.SoundSetting( bgmVolume == 0 ? false : true , effectVolume == 0 ? false : true );

		// 변경 사항 변경시
		if (SYMainManager.Instance.IsPushEvent != eventsValue || 
		    SYMainManager.Instance.IsPushArena != battleArenaValue || 
		    SYMainManager.Instance.IsPushNotice != managementValue)
		{
			SYMainManager.Instance.IsPushEvent = eventsValue;
			SYMainManager.Instance.IsPushArena = battleArenaValue;
			SYMainManager.Instance.IsPushNotice = managementValue;

			WebObject webObject = new WebObject();
			webObject.setParam("command", "push_on_off");
			JSONObject pushJObj = new JSONObject();
			// Each flag is sent as "1" or "0" inside one JSON string parameter; no result handler
			// is attached, so the reply is not read here.
			pushJObj.AddField("event", eventsValue ? "1" : "0");
			pushJObj.AddField("arena", battleArenaValue ? "1" : "0");
			pushJObj.AddField("notice", managementValue ? "1" : "0");
			webObject.setParam("push", pushJObj.print());

			WebConnector.Instance.request(webObject);
		}

		base.OnCancelClick();
	}

	[System.Serializable]
	public class OptionBtuuon
	{
		public UIScaleButton buttonOn;
		public UIScaleButton buttonOff;
		public UISprite spriteOn;
		public UISprite spriteOff;

		string normalOn;
		string disabledOn;
		string normalOff;
		string disabledOff;

		public void SetSpriteName(string _noramlOn, string _disabledOn, string _normalOff, string _disabledOff)
		{
			normalOn = _noramlOn;
			disabledOn = _disabledOn;
			normalOff = _normalOff;
			disabledOff = _disabledOff;
		}

		public void SetButton(bool _value)
		{
			// True disables the On button and enables Off, so only the opposite choice stays
			// pressable; the active side's sprite uses its normal name and the other side its
			// disabled name.
			buttonOn.enabled = !_value;
			buttonOff.enabled = _value;
			
			spriteOn.spriteName = _value ? normalOn : disabledOn;
			spriteOff.spriteName = !_value ? normalOff : disabledOff;
		}
	}
}
