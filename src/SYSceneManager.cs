using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows one screen at a time and keeps the history of screens (index plus data) that popLayer
/// returns through. A screen is its SYLayer prefab under m_MainLayer, with its tk2d part and
/// background under m_CharacterLayer and, on the menu screens, the top bar under m_TopLayer.
/// </summary>
public class SYSceneManager : MonoBehaviour {
	// Scene-only: Start sets it.
	private static SYSceneManager s_instance = null;
	public static SYSceneManager Instance { get { return s_instance; } }

	public SYLayer m_LoadingLayer;
	public SYLayer m_MainLayer;
	public SYLayer m_TopLayer;
	public SYLayer m_CharacterLayer;
	public SYLayer m_HideCharacterLayer;
	public SYLayer m_HighEffectLayer;
	public tk2dCamera m_CharacterCamera;

	class LayerHistory
	{
		public Layer_Index index;
		public Dictionary<string, object> data;
	}
	private List<LayerHistory> m_History = new List<LayerHistory>();

	private Layer_Index m_nowLayerIndex = Layer_Index.None;
	public Layer_Index nowLayerIndex { get { return m_nowLayerIndex; } }

	private GameObject m_NowLayer_UI;
	public GameObject NowLayer_UI { get { return m_NowLayer_UI; } }

	private GameObject m_NowLayer_Top;
	public GameObject NowLayer_Top { get { return m_NowLayer_Top; } }

	void Start()
	{
		s_instance = this;
		DontDestroyOnLoad(this);

		pushLayer(Layer_Index.ChoiceServerUI);
	}

	public void pushLayer(Layer_Index index)
	{
		pushLayer(index, null);
	}

	/// <summary>
	/// Main starts the history anew. A screen already in the history is taken back to: it and the
	/// screens above it leave the history, and its data is kept when none is given.
	/// </summary>
	public void pushLayer(Layer_Index index, Dictionary<string, object> data)
	{
		Dictionary<string, object> historyData = data;
		if (index == Layer_Index.Main)
		{
			m_History.Clear();
		}
		else
		{
			int found = m_History.FindIndex(h => h.index == index);
			if (found >= 0)
			{
				if (historyData == null)
					historyData = m_History[found].data;
				m_History.RemoveRange(found, m_History.Count - found);
			}
		}

		m_History.Add(new LayerHistory { index = index, data = historyData });
		showLayer(index, data);
	}

	public void replaceLayer(Layer_Index index)
	{
		replaceLayer(index, null);
	}

	// The shown screen leaves the history and the new one takes its place.
	public void replaceLayer(Layer_Index index, Dictionary<string, object> data)
	{
		if (m_History.Count > 0)
		{
			m_History.RemoveAt(m_History.Count - 1);
		}
		pushLayer(index, data);
	}

	// Goes back to the previous screen with the data it was shown with, past a finished battle's
	// enter check, battle and result; the first screen stays.
	public void popLayer()
	{
		if (m_History.Count < 2)
		{
			return;
		}

		LayerHistory prev;
		do
		{
			m_History.RemoveAt(m_History.Count - 1);
			prev = m_History[m_History.Count - 1];
		}
		while (m_History.Count > 1 && (prev.index == Layer_Index.BattleEnterCheck || prev.index == Layer_Index.Mission || prev.index == Layer_Index.BattleResult));
		showLayer(prev.index, prev.data);
	}

	// The data of that screen's entry in the history, or null.
	public Dictionary<string, object> getHistoryData(Layer_Index index)
	{
		LayerHistory found = m_History.FindLast(h => h.index == index);
		if (found == null)
		{
			return null;
		}
		return found.data;
	}

	// Clears the screen, top bar, characters and effects; the history stays.
	public void removeAll_UI()
	{
		m_MainLayer.removeAllChild();
		m_TopLayer.removeAllChild();
		m_CharacterLayer.removeAllChild();
		m_HideCharacterLayer.removeAllChild();
		m_HighEffectLayer.removeAllChild();

		m_NowLayer_UI = null;
		m_NowLayer_Top = null;
	}

	public void SetPageTitle(int textId)
	{
		m_NowLayer_Top.GetComponent<TopUserInfoUI>().SetPageTitle(Define.GetSYServerText(textId));
	}

	/// <summary>
	/// A screen with a tk2d part gets it as "tk2dObj" in a copy of its data; otherwise init(data),
	/// or init() when there is no data.
	/// </summary>
	private void showLayer(Layer_Index index, Dictionary<string, object> data)
	{
		removeAll_UI();
		m_nowLayerIndex = index;

		GameObject ui = null;
		GameObject tk2d = null;
		GameObject bg = null;
		bool top = false;

		switch (index)
		{
		// Before the bundles are downloaded only Resources can load.
		case Layer_Index.ChoiceServerUI:
		case Layer_Index.LanguageUI:
		case Layer_Index.LogoUI:
		case Layer_Index.First_Loading:
			ui = SYResourceManager.load("prefab_first/" + index.ToString());
			break;
		case Layer_Index.CharacterSelectUI:
			ui = load("ui_characterSelect", "CharacterSelectUI");
			tk2d = load("ui_characterSelect", "CharacterSelectUI_tk2d");
			break;
		case Layer_Index.Main:
			ui = load("ui_main", "MainUI");
			bg = load("ui_main", "MainBG");
			top = true;
			break;
		case Layer_Index.Info:
			ui = load("ui_status", "Status_InfoUI");
			tk2d = load("ui_status", "Status_InfoUI_tk2d");
			bg = load("ui_main", "MainBG");
			top = true;
			break;
		case Layer_Index.Inven:
			ui = load("ui_inven", "InvenUI_1");
			top = true;
			break;
		case Layer_Index.Status:
			ui = load("ui_status", "StatusUI");
			tk2d = load("ui_status", "StatusUI_tk2d");
			top = true;
			break;
		case Layer_Index.Mission:
			ui = load("ui_game", "GameUI");
			bg = load("bg_game", "GameBG_" + SYGameLogicProcess.Instance.MissionBg);
			break;
		case Layer_Index.Quest:
			ui = load("ui_quest", "MainUI_Quest_1");
			top = true;
			break;
		case Layer_Index.RaidList:
			ui = load("ui_game", "RaidListUI_1");
			top = true;
			break;
		case Layer_Index.Raid_BeastUI:
			ui = load("ui_game", "Raid_BeastUI_1");
			top = true;
			break;
		case Layer_Index.Raid:
			ui = load("ui_game", "RaidUI");
			bg = load("ui_game", "RaidBG");
			break;
		case Layer_Index.WoldMap:
			ui = load("ui_worldmap", "MissionWorldMap");
			top = true;
			break;
		case Layer_Index.BattleEnterCheck:
			ui = load("ui_game", "MissionEnterCheckUI");
			tk2d = load("ui_game", "MissionEnterCheckUI_tk2d");
			break;
		case Layer_Index.BattleResult:
			ui = load("ui_game", "BattleResultUI");
			tk2d = load("ui_game", "BattleResultUI_tk2d");
			break;
		case Layer_Index.Position:
			ui = load("ui_position", "MainUI_Position");
			tk2d = load("ui_position", "MainUI_Position_tk2d");
			break;
		case Layer_Index.Smithy:
			ui = load("ui_smithy", "SmithyUI");
			tk2d = load("ui_smithy", "SmithyUI_tk2d");
			bg = load("ui_smithy", "SmithyBG");
			top = true;
			break;
		case Layer_Index.Friends:
			ui = load("ui_etc", "FriendsUI");
			top = true;
			break;
		case Layer_Index.Invite:
			ui = load("ui_etc", "InviteUI");
			top = true;
			break;
		case Layer_Index.Gift:
			ui = load("ui_etc", "GiftUI_1");
			top = true;
			break;
		case Layer_Index.Story:
			ui = load("ui_story", "StoryUI");
			bg = load("bg_game", "GameBG_" + SYGameLogicProcess.Instance.MissionBg);
			break;
		case Layer_Index.Clan:
			ui = load("ui_guild", "GuildUI");
			top = true;
			break;
		case Layer_Index.Pvp:
			ui = load("ui_game", "PvpUI");
			bg = load("ui_main", "MainBG");
			top = true;
			break;
		case Layer_Index.PvpResult:
			ui = load("ui_game", "PvpResultUI");
			tk2d = load("ui_common", "ResultUI_Jobtk2d");
			break;
		case Layer_Index.BattlePVP:
			ui = load("ui_game", "Pvp_BattleUI");
			bg = load("bg_game", "GameBG_1_1");
			break;
		case Layer_Index.TutorialCompletion:
			ui = load("ui_tutorial", "Tutorial_CompletionUI");
			break;
		case Layer_Index.TutorialBlackSpeech:
			ui = load("ui_tutorial", "Tutorial_BlackSpeechUI");
			break;
		case Layer_Index.TutorialUI:
			ui = load("ui_tutorial", "TutorialUI");
			bg = load("bg_game", "GameBG_1_1");
			break;
		case Layer_Index.ArenaReady:
			ui = load("ui_arena", "Arena_Ready_2");
			tk2d = load("ui_arena", "Arena_Ready_tk2d");
			break;
		case Layer_Index.ArenaLoading:
			ui = load("ui_arena", "Arena_Loading");
			break;
		case Layer_Index.ArenaMain:
			ui = load("ui_arena", "Arena_MainUI_2");
			tk2d = load("ui_arena", "Arena_MainUI_tk2d_1");
			break;
		case Layer_Index.Arena:
			ui = load("ui_arena", "Arena_GameUI");
			bg = load("ui_arena", "ArenaBG");
			break;
		case Layer_Index.Store:
			ui = load("ui_etc", "StoreUI");
			top = true;
			break;
		case Layer_Index.Exchange:
			ui = load("ui_etc", "ExchangeUI");
			top = true;
			break;
		case Layer_Index.RaidJobResult:
			ui = load("ui_game", "RaidResultUI");
			tk2d = load("ui_common", "ResultUI_Jobtk2d");
			break;
		case Layer_Index.EventMissionUI:
			ui = load("ui_event", "EventMissionUI");
			top = true;
			break;
		case Layer_Index.EventMissionInfo:
			ui = load("ui_event", "EventMissionInfo");
			top = true;
			break;
		case Layer_Index.EventMissionMain:
			ui = load("ui_event", "Event_Main_1");
			top = true;
			break;
		case Layer_Index.EventMissionShop:
			ui = load("ui_event", "Event_Shop_1");
			top = true;
			break;
		case Layer_Index.SerialUI:
			ui = load("ui_etc", "SerialUI");
			top = true;
			break;
		case Layer_Index.PvpRankResult:
			ui = load("ui_pvp", "PVP_RESULT");
			break;
		default:
			break;
		}

		if (bg != null)
		{
			m_CharacterLayer.addChild(bg);
		}

		GameObject tk2dObj = null;
		if (tk2d != null)
		{
			tk2dObj = m_CharacterLayer.addChild(tk2d);
			data = (data == null) ? new Dictionary<string, object>() : new Dictionary<string, object>(data);
			data["tk2dObj"] = tk2dObj;
		}

		if (top)
		{
			m_NowLayer_Top = m_TopLayer.addChild(load("ui_common", "TopUserInfoUI"));
			m_NowLayer_Top.GetComponent<SYLayer>().init();
		}

		m_NowLayer_UI = m_MainLayer.addChild(ui);
		SYLayer layer = m_NowLayer_UI.GetComponent<SYLayer>();
		if (data != null)
		{
			layer.init(data);
		}
		else
		{
			layer.init();
		}
	}

	private GameObject load(string bundleID, string assetID)
	{
		return SYResourceManager.loadAssetGameObject(bundleID, assetID);
	}
}
