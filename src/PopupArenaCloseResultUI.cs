/*
 * Fills the arena result popup from SmartFox user and room variables. Panel set 1 always shows the
 * local player's team and set 2 the other team. Team names and win/lose icons are mapped to match
 * that order. Cancel moves on to the ArenaResult2 popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupArenaCloseResultUI : SYLayer_Popup {

	[System.Serializable]
	public class ArenaPlayerInfo
	{
		public UISprite	spriteArenaFrame;
		public UISprite	spriteChahrHead;
		public UISprite	spriteJobIcon;
		public UILabel	labelPlayerName;
		public UILabel	labelPlayerPoint;
		public UILabel	labelPlayerLevel;
	}

	public UILabel labelTramName1;
	public UILabel labelTramName2;

	public UISprite spriteIconTextWinLose1;
	public UISprite spriteIconTextWinLose2;


	public List<ArenaPlayerInfo> playerInfo1List = new List<ArenaPlayerInfo>();
	public List<ArenaPlayerInfo> playerInfo2List = new List<ArenaPlayerInfo>();

	public override void init () {
		base.init ();
		//Arena lobby 팀 승패 알아내기 
		List<Sfs2X.Entities.User> users = SYSmartFoxManager.Instance.SFS.UserManager.GetUserList();
		foreach (Sfs2X.Entities.User aUser in users)
		{
			// "team" is the room-side team number (0 or 1). It is compared with MyTeam to choose a
			// panel list.
			int teamValue = aUser.GetVariable("team").GetIntValue();			
			SYArenaCharacter ch = SYArenaLogicProcess.Instance.findCharacter(aUser);
			ArenaPlayerInfo arenaPlayer;
			if(SYArenaLogicProcess.Instance.MyTeam == teamValue)
			{
				// The character's Index selects the slot, so it must be below the list's count.
				// findCharacter must return a character for every listed user.
				arenaPlayer = playerInfo1List[ch.Index];
			}
			else
			{
				arenaPlayer = playerInfo2List[ch.Index];
			}
			// The frame colour follows the real team and not the panel: team 0 gets R and any
			// other value gets B.
			arenaPlayer.spriteArenaFrame.spriteName = (teamValue == 0) ?"arena_frame_R": "arena_frame_B";
			arenaPlayer.spriteChahrHead.spriteName = DefineIcon.GetCharaHeadIcon(ch.CharacterID, ch.Job);
			arenaPlayer.spriteJobIcon.spriteName = DefineIcon.GetJobIconName_x80(ch.Job);
			arenaPlayer.labelPlayerName.text = ch.Name;
			arenaPlayer.labelPlayerLevel.text = ch.Level.ToString();
			int score = aUser.GetVariable("score").GetIntValue();
			arenaPlayer.labelPlayerPoint.text = score.ToString();
		}
		
		Sfs2X.Entities.Room lobbyRoom = SYSmartFoxManager.Instance.SFS.GetRoomByName(SYArenaLogicProcess.Instance.LobbyName);
		// Team names follow the player panels: own team in panel 1 and the other team in panel 2.
		bool myTeamIsOne = SYArenaLogicProcess.Instance.MyTeam == 1;
		labelTramName1.text = lobbyRoom.GetVariable(myTeamIsOne ? "team_name_1" : "team_name_0").GetStringValue();
		labelTramName2.text = lobbyRoom.GetVariable(myTeamIsOne ? "team_name_0" : "team_name_1").GetStringValue();

		int teamOfWin = lobbyRoom.GetVariable("team_of_win").GetIntValue();
		// Maps team_of_win from team terms to panel terms. If MyTeam is 1 and team_of_win is 1,
		// the value becomes 0, so panel 1 shows the win. The value 2 is never flipped.
		if (myTeamIsOne && (teamOfWin == 0 || teamOfWin == 1))
			teamOfWin = 1 - teamOfWin;
		// Win icons also follow the panels: 0 or 1 names the winning panel, 2 marks both teams as losing,
		// and any other value leaves the icons unchanged.
		switch(teamOfWin)
		{
		case 0:
		{
			spriteIconTextWinLose1.spriteName = "icon_text_win";
			spriteIconTextWinLose2.spriteName = "icon_text_lose";
			break;
		}
		case 1:
		{
			spriteIconTextWinLose1.spriteName = "icon_text_lose";
			spriteIconTextWinLose2.spriteName = "icon_text_win";
			break;
		}
		case 2:
		{
			spriteIconTextWinLose1.spriteName = "icon_text_lose";
			spriteIconTextWinLose2.spriteName = "icon_text_lose";
			break;
		}
		}
	}

	public override void OnCancelClick()
	{
		// Closing this popup does not simply close it. PopupNext opens ArenaResult2 instead.
		base.PopupNext(Popup_Index.ArenaResult2);
	}
}
