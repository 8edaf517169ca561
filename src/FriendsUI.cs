using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Friends screen: the players followed, the followers, a search and the messages (eFriendsType), each a list of
/// FriendUIInfo from friend_list with the kind as its parameter. The sort popup re-orders the rows; a row's message
/// button opens the talk with that friend.
/// </summary>
public class FriendsUI : SYLayer
{
	// One entry per row of the list, in the prefab's order.
	public List<UILabel> labelNameList;
	public List<UILabel> labelLevelList;
	public List<UILabel> labelLoginList;
	public List<GameObject> buttonMessageList;

	eFriendsType friendsType;
	List<FriendUIInfo> friendList = new List<FriendUIInfo>();

	public override void init()
	{
		base.init();
		ChangeType(eFriendsType.Following);
	}

	void OnFollowingClick()
	{
		ChangeType(eFriendsType.Following);
	}

	void OnFollowersClick()
	{
		ChangeType(eFriendsType.Followers);
	}

	void OnSearchClick()
	{
		ChangeType(eFriendsType.Search);
	}

	void OnMessageListClick()
	{
		ChangeType(eFriendsType.Message);
	}

	void ChangeType(eFriendsType _type)
	{
		friendsType = _type;

		WebObject web = new WebObject();
		web.WebEvent += resultFriendList;
		web.setParam("command", "friend_list");
		web.setParam("type", friendsType.ToString());
		WebConnector.Instance.request(web);
	}

	void resultFriendList(Dictionary<string, object> result)
	{
		int state = SYDefine.convertObjectToInt(result["state"]);
		if (state == (int)SYDefine.eRESULT.OK)
		{
			friendList.Clear();
			ArrayList userList = SYDefine.convertObjectToArray(SYDefine.convertObjectToDictionary(result, "result"), "user_list");
			foreach (var user in userList)
			{
				friendList.Add(new FriendUIInfo(SYDefine.convertObjectToDictionary(user)));
			}
			SetFriendList();
		}
	}

	// Rows past the end of the list are left empty, without their message button.
	void SetFriendList()
	{
		for (int i = 0; i < buttonMessageList.Count; ++i)
		{
			bool row = i < friendList.Count;
			labelNameList[i].text = row ? friendList[i].nickname : string.Empty;
			labelLevelList[i].text = row ? Define.GetSYServerText(1610, friendList[i].level.ToString()) : string.Empty;
			labelLoginList[i].text = row ? LoginText(friendList[i].elapsedSec) : string.Empty;
			buttonMessageList[i].SetActive(row);
		}
	}

	// Time since the last login: days, else hours, else minutes.
	string LoginText(int _elapsedSec)
	{
		int minute = _elapsedSec / 60;
		if (minute / 60 / 24 > 0)
			return Define.GetSYServerText(31406, (minute / 60 / 24).ToString());
		if (minute / 60 > 0)
			return Define.GetSYServerText(31407, (minute / 60).ToString());
		return Define.GetSYServerText(31408, minute.ToString());
	}

	void OnSortClick()
	{
		// sort type -> text id of its button
		Dictionary<string, object> dicSort = new Dictionary<string, object>();
		dicSort.Add("0", 52311);
		dicSort.Add("1", 52312);

		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("targetObject", this.gameObject);
		dic.Add("dicSort", dicSort);
		SYPopupManager.Instance.pushPopup(Popup_Index.PopupFriendsSortUI, dic);
	}

	// 0: highest level first, 1: latest login first.
	void OnSetSort(int _type)
	{
		if (_type == 0)
			friendList.Sort((a, b) => b.level.CompareTo(a.level));
		else
			friendList.Sort((a, b) => a.elapsedSec.CompareTo(b.elapsedSec));
		SetFriendList();
	}

	void OnMessageClick(GameObject _obj)
	{
		FriendUIInfo friend = friendList[buttonMessageList.IndexOf(_obj)];

		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("friend_id", friend.userId);
		dic.Add("nickname", friend.nickname);
		SYPopupManager.Instance.pushPopup(Popup_Index.PopupMessageUI, dic);
	}
}
