/*
 * Shows the arena loading screen, filling the red and blue player slots from the arena ally and
 * enemy lists. When the server sends "GameStart", it waits one second and pushes the arena main
 * layer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

public class Arena_Loading : SYLayer 
{
	/// <summary>
	/// One on-screen player slot. Its icon and name stay hidden until the matching setter fills
	/// them.
	/// </summary>
	[Serializable()]
	public class ArenaPlayerInfo
	{
		[Tooltip("케릭터 아이콘.")]
		public UITexture	m_textureIcon;
		[Tooltip("케릭터 이름.")]
		public UILabel		m_labelName;

		private string		playerId;
		private string		charaId;

		public string	getPlayerId { get { return playerId; } }
		public string	getCharaId	{ get { return charaId; } }

		/// <summary>
		/// Hides both widgets and empties playerId, so slots without a matching user stay blank.
		/// </summary>
		public void init()
		{
			playerId = string.Empty;
			m_textureIcon.gameObject.SetActive(false);
			m_labelName.gameObject.SetActive(false);
		}

		public void SetInfo( string _playerId, string _playerName, string _charaId, string _jobId )
		{
			SetPlayerInfo(_playerId, _playerName);
			SetCharaInfo(_charaId, _jobId);
		}

		public void SetPlayerInfo( string _playerId, string _playerName )
		{
			playerId = _playerId;
			m_labelName.gameObject.SetActive(true);
			m_labelName.text = _playerName;
        }

		public void SetCharaInfo( string _charaId, string _jobId )
		{
			charaId = _charaId;
			m_textureIcon.gameObject.SetActive(true);
			m_textureIcon.mainTexture = DefineIcon.GetCharacterHeadIcon(_charaId, _jobId);
        }
	}

	[Tooltip("레드팀 전투에 참여한 플레이어 목록.")]
	public List<ArenaPlayerInfo>	RedPlayerInfoList = new List<ArenaPlayerInfo>();
	[Tooltip("블루팀 전투에 참여한 플레이어 목록.")]
	public List<ArenaPlayerInfo>	BluePlayerInfoList = new List<ArenaPlayerInfo>();

	/// <summary>
	/// Every slot is cleared before filling. Each character is then placed at its index within the
	/// ally or enemy list. The character's "team" variable picks the red or blue slot list, not the
	/// list it came from.
	/// </summary>
	public override void init()
    {
		base.init();

		SYSmartFoxManager.Instance.clearEvent();
		SYSmartFoxManager.Instance.extensionEvent += responseExtension;
		SYSmartFoxManager.Instance.disconnectEvent += responseDisConnect;

		for( int i = 0; i < RedPlayerInfoList.Count; ++i)
		{
			RedPlayerInfoList[i].init();
		}

		for( int i = 0; i < BluePlayerInfoList.Count; ++i)
		{
			BluePlayerInfoList[i].init();
		}

		for( int i = 0; i < SYArenaLogicProcess.Instance.CharacterList_Ally.Count; ++i )
		{
			SYArenaCharacter arenaCharacter = SYArenaLogicProcess.Instance.CharacterList_Ally[i];
			SetPlayerInfo(arenaCharacter.UserData, i);
		}

		for( int i = 0; i < SYArenaLogicProcess.Instance.CharacterList_Enemy.Count; ++i )
		{
			SYArenaCharacter arenaCharacter = SYArenaLogicProcess.Instance.CharacterList_Enemy[i];
			SetPlayerInfo(arenaCharacter.UserData, i);
		}
	}

	/// <summary>
	/// A user missing any of nickname, characterid, job or level is skipped. Team 0 fills the red
	/// list and any other value fills the blue list. The index must be smaller than the chosen
	/// list's count.
	/// </summary>
	void SetPlayerInfo( User user, int index )
	{
		if( false == user.ContainsVariable("nickname") ||
			false == user.ContainsVariable("characterid") ||
			false == user.ContainsVariable("job") ||
			false == user.ContainsVariable("level") )
			return;

		int team = user.GetVariable("team").GetIntValue();

		string playerid 	= user.Name;
		string nickname		= user.GetVariable("nickname").GetStringValue();
		string characterid	= user.GetVariable("characterid").GetStringValue();
		string job			= user.GetVariable("job").GetStringValue();
		
		if( 0 == team )
		{
			RedPlayerInfoList[index].SetInfo(playerid, nickname, characterid, job);
		}
		else
		{
			BluePlayerInfoList[index].SetInfo(playerid, nickname, characterid, job);
		}
	}

	private void responseDisConnect(BaseEvent evt)
    {
		SYSceneManager.Instance.popLayer();
		PopupCommon popup = PopupCommon.show();
		popup.setMessage(Define.GetSYServerText(97003));
		popup.addDoneButton(Define.GetSYServerText(30206), null);
	}

	private void responseExtension(BaseEvent evt)
    {
		string cmd = (string)evt.Params["cmd"];
		
		switch(cmd)
        {
			// The world map is started only if the game has not started yet, but the layer push is
			// scheduled either way.
			case "GameStart":
				if(!SYArenaLogicProcess.Instance.IsStartGame)
					SYArenaLogicProcess.Instance.startAreaWorldMap();

				StartCoroutine(GameStart());
				break;
		}
	}

	/// <summary>
	/// The one second delay runs before the main arena layer is pushed.
	/// </summary>
	private IEnumerator GameStart()
    {
		yield return new WaitForSeconds(1f);
		SYSceneManager.Instance.pushLayer(Layer_Index.ArenaMain);
	}
}
