/*
 * Runs the guild screens of a Unity layer: creating or searching for a guild, showing the current
 * guild, handling join requests, invitations, expulsion, leader handover, withdrawal and
 * dissolution. init finds the highest character level in the experience tables. It then opens the
 * Join tab or requests the guild record. Server replies arrive in callbacks that build the nested
 * data classes (ClanInfo, ClanMemberInfo, ClanCharaInfo and their subclasses) from dictionaries
 * and then redraw a ScrollUI. TabChange is the one switch between screens: it records guildType,
 * fills the chosen panel and shows only that panel's root object. Lists are cached per tab, and
 * each tab either filters its cache locally or asks the server again.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// State shared across the tabs: clanInfo holds the loaded guild, guildType the visible tab, and
/// the cached lists below hold each tab's rows. Reply callbacks read guildType when they arrive to
/// decide which list to draw, so switching tabs while a request is pending changes where its result
/// goes.
/// </summary>
public class GuildUI : SYLayer
{
    /// <summary>
    /// Root objects of the seven panels. objSetActive toggles all of them in a fixed order, and
    /// TabChange turns exactly one of them on.
    /// </summary>
    public GameObject objJoin;

    public GameObject objJoinGuild;

    public GameObject objGuilInfo; // 길드창

    public GameObject objGuildMenu;

    public GameObject objGuildInvite;

    public GameObject objGuildConfirm;

    public GameObject objGuildMenuOut_Delegate;

    /// <summary>
    /// Tabs handled by TabChange. GuildApplication and GuildInvited reuse the JoinGuild panel, and
    /// GuildMemberOut and GuildDelegate share objGuildMenuOut_Delegate. None is the default value
    /// of guildType, and init never passes None, so the first TabChange call is not skipped by the
    /// same-tab check.
    /// </summary>
    public enum eGuildType
    {
        None,
        Join,
        JoinGuild,
        GuildApplication,
        GuildInfo,
        GuildMenu,
        GuildInvite,
        GuildConfirm,
        GuildMemberOut,
        GuildDelegate,
        GuildInvited,
    }

    /// <summary>
    /// Null until resulGuildInfo succeeds, and null again after resultDismiss. OnHeaderBtnClick
    /// treats null as having no guild and goes back to the Join tab; the info, menu and member tabs
    /// dereference it without a check.
    /// </summary>
    private ClanInfo clanInfo;
    /// <summary>
    /// Index into clanInfo.memberInfoList of the member shown on the info card. SetGuildInfo resets
    /// it to 0, and OnLeftClick and OnRightClick keep it inside the list bounds.
    /// </summary>
    private int memberIndex;

    /// <summary>
    /// The visible tab. TabChange sets it before filling a panel, and the list builders and reply
    /// handlers branch on it.
    /// </summary>
    private eGuildType guildType;

    /// <summary>
    /// Character snapshot of one player, read from a server dictionary. The dictionary constructor
    /// uses the indexer for every key, so a reply missing character_id, level, job,
    /// equipment_mount_info, equipments or stat throws KeyNotFoundException. ClanMemberInfo and
    /// ConfirmInfo both reuse this constructor.
    /// </summary>
    public class ClanCharaInfo
    {
        public string id; //": "6",
        public int level; //": 20,
        public string jobId; //": "4",
        public Dictionary<string, object> equipMountInfo;
        public ArrayList equips;
        public Dictionary<string, object> stausInfo;
        

        public ClanCharaInfo(Dictionary<string, object> _info)
        {
            id = SYDefine.convertObjectToString(_info["character_id"]);
            level = SYDefine.convertObjectToInt(_info["level"]);
            jobId = SYDefine.convertObjectToString(_info["job"]);
            equipMountInfo = SYDefine.convertObjectToDictionary(_info["equipment_mount_info"]);
            equips = SYDefine.convertObjectToArray(_info["equipments"]);
            stausInfo = SYDefine.convertObjectToDictionary(_info["stat"]);
        }

        /// <summary>
        /// Copies references from a ConfirmInfo, so both objects share the same dictionaries and
        /// equipment list. Calling Remove on either one clears the collections seen by the other.
        /// </summary>
        public ClanCharaInfo(ConfirmInfo _confirmInfo)
        {
            this.id = _confirmInfo.id;
            this.level = _confirmInfo.level;
            this.jobId = _confirmInfo.jobId;
            this.equipMountInfo = _confirmInfo.equipMountInfo;
            this.equips = _confirmInfo.equips;
            this.stausInfo = _confirmInfo.stausInfo;
        }

        /// <summary>
        /// Clears each collection and then drops the reference. The fields are null afterwards, so
        /// a second call throws NullReferenceException; call it at most once per instance.
        /// </summary>
        public void Remove()
        {
            equipMountInfo.Clear();
            equipMountInfo = null;
            equips.Clear();
            equips = null;
            stausInfo.Clear();
            stausInfo = null;
        }
    }

    /// <summary>
    /// A pending join request: the character data from the base constructor plus the requesting
    /// user's id, nickname and login time. These three extra fields are read through the overload
    /// that takes the dictionary and the key, not through the indexer.
    /// </summary>
    public class ConfirmInfo : ClanCharaInfo
    {
        public string userId; // "userid": "1765",
        public string userName; //"nickname": "test35",
        public string loginTime; //"login_time": "2017-02-23 15:45:32"

        public ConfirmInfo(Dictionary<string, object> _info) : base(_info)
        {
            this.userId = SYDefine.convertObjectToString(_info, "userid");
            this.userName = SYDefine.convertObjectToString(_info, "nickname");
            this.loginTime = SYDefine.convertObjectToString(_info, "login_time");
        }
    }

    /// <summary>
    /// A guild member or an invite candidate. idx, grade, join_date and elapsed_sec are read only
    /// when present and otherwise keep their defaults (0 or null). userid, nickname and the
    /// character keys are required.
    /// </summary>
    public class ClanMemberInfo
    {
        public int idx; // 1,
        public string memberId; // "userid": "1505",
        public string memberName; // "nickname": "test19",
        public int grade; // "grade": 0,
        public string joinDate; // "join_date": "2016-09-27 19:17:04"
        public int elapsed_sec;
        public ClanCharaInfo charaInfo;

        public ClanMemberInfo(Dictionary<string, object> _info)
        {
            if (_info.ContainsKey("idx"))
                this.idx = SYDefine.convertObjectToInt(_info["idx"]);
            if (_info.ContainsKey("grade"))
                this.grade = SYDefine.convertObjectToInt(_info["grade"]);
            if (_info.ContainsKey("join_date"))
                this.joinDate = SYDefine.convertObjectToString(_info["join_date"]);
            if (_info.ContainsKey("elapsed_sec"))
                this.elapsed_sec = SYDefine.convertObjectToInt(_info["elapsed_sec"]);
            this.memberId = SYDefine.convertObjectToString(_info["userid"]);
            this.memberName = SYDefine.convertObjectToString(_info["nickname"]);
            this.charaInfo = new ClanCharaInfo(_info);
        }

        /// <summary>
        /// Builds a member from an accepted join request. grade becomes 5, the same value
        /// ChangeLeaber gives a demoted leader; grade 0 marks the leader in ClanInfo's constructor.
        /// idx, joinDate and elapsed_sec keep their defaults, and the character data is shared with
        /// the request object.
        /// </summary>
        public ClanMemberInfo(ConfirmInfo _confirmInfo)
        {
            this.grade = 5;
            this.memberId = _confirmInfo.userId;
            this.memberName = _confirmInfo.userName;
            this.charaInfo = new ClanCharaInfo(_confirmInfo);
        }

        /// <summary>
        /// Releases the character data through charaInfo.Remove and drops it. Like that method, it
        /// can run only once per member.
        /// </summary>
        public void Remove()
        {
            charaInfo.Remove();
            charaInfo = null;
        }
    }

    /// <summary>
    /// The player's guild with its members. leaderName and leaberId are taken from the member entry
    /// whose grade reads as "0", not from top-level leader keys. ChangeLeaber, GetMember and
    /// MemberRemove keep the list in step with local changes.
    /// </summary>
    public class ClanInfo
    {
        public string leaderName; // "leader_nickname": "test43",
        public string leaberId; // "leader": "2136",
        public int idx; // 115,
        public int memberCount; // "member_count": 5,
        public string name; // "name": "test43 의길드",
        public int level; // "level": 2,
        public int exp; // "exp": 595,
        public int point; // "point": 0,
        public bool autoAccept; // "auto_accept": "0",
        public string clanId; // "clan_id": "37",
        public int memberCountMax; // "member_count_max": 10
        public List<ClanMemberInfo> memberInfoList;

        /// <summary>
        /// Used by the subclasses, which fill the fields themselves. memberInfoList stays null
        /// unless the subclass creates it, as JoinGuildInfo does not.
        /// </summary>
        public ClanInfo()
        {

        }

        #region 설정
        /// <summary>
        /// Reads the scalar guild fields, then turns each entry of members into a ClanMemberInfo.
        /// grade is converted to a string and compared with "0". If several members match, the last
        /// one becomes the leader. If none match, the leader fields stay null and GetLeaber returns
        /// null.
        /// </summary>
        public ClanInfo(Dictionary<string, object> _info)
        {
            SetClanInfo(_info);
            memberInfoList = new List<ClanMemberInfo>();
            ArrayList memberList = SYDefine.convertObjectToArray(_info, "members");
            Dictionary<string, object> UserInfo = SYGameDataManager.Instance.getUserInfo();
            foreach (var memberinfo in memberList)
            {
                Dictionary<string, object> dicMemberInfo = SYDefine.convertObjectToDictionary(memberinfo);
                if (SYDefine.convertObjectToString(dicMemberInfo["grade"]).CompareTo("0") == 0)
                {
                    leaderName = SYDefine.convertObjectToString(dicMemberInfo["nickname"]);
                    leaberId = SYDefine.convertObjectToString(dicMemberInfo["userid"]);
                }
                memberInfoList.Add(new ClanMemberInfo(dicMemberInfo));
            }
        }

        /// <summary>
        /// Overwrites only the scalar guild fields and leaves the member list and leader fields
        /// alone. This is why resultGuildName can call it on an existing ClanInfo. auto_accept is
        /// false only for the string "0"; any other value, for example "1", gives true.
        /// </summary>
        public void SetClanInfo(Dictionary<string, object> _info)
        {
            this.idx = SYDefine.convertObjectToInt(_info["idx"]);
            this.memberCount = SYDefine.convertObjectToInt(_info["member_count"]);
            this.name = SYDefine.convertObjectToString(_info["name"]);
            this.level = SYDefine.convertObjectToInt(_info["level"]);
            this.exp = SYDefine.convertObjectToInt(_info["exp"]);
            this.point = SYDefine.convertObjectToInt(_info["point"]);
            this.autoAccept = SYDefine.convertObjectToString(_info["auto_accept"]) == "0" ? false : true;
            this.clanId = SYDefine.convertObjectToString(_info["clan_id"]);
            this.memberCountMax = SYDefine.convertObjectToInt(_info["member_count_max"].ToString());
        }
        #endregion
        #region 기능

        /// <summary>
        /// Promotes _id to leader locally: the new leader gets grade 0, the previous leader grade
        /// 5, and the name and id are copied from the new leader. Both ids must be in
        /// memberInfoList; if either lookup returns null, the grade assignment throws.
        /// </summary>
        public void ChangeLeaber(string _id)
        {
            var OldLeaber = GetLeaber();
            var NewLeaber = GetMember(_id);
             
            NewLeaber.grade = 0;
            OldLeaber.grade = 5;
            this.leaderName = NewLeaber.memberName;
            this.leaberId = NewLeaber.memberId;
        }

        /// <summary>
        /// Looks the leader up by leaberId, so it returns null until a leader id has been set.
        /// </summary>
        public ClanMemberInfo GetLeaber()
        {
            return GetMember(this.leaberId);
        }

        /// <summary>
        /// Linear search by memberId. Returns the first match, or null when the id is not in the
        /// list.
        /// </summary>
        public ClanMemberInfo GetMember(string _id)
        {
            for (int i = 0; i < memberInfoList.Count; ++i)
            {
                if (memberInfoList[i].memberId.Equals(_id))
                {
                    return memberInfoList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the member with the matching id from the local list only. memberCount and the
        /// server data are not touched here.
        /// </summary>
        public void MemberRemove(string _id)
        {
            for (int i = 0; i < memberInfoList.Count; ++i)
            {
                if (memberInfoList[i].memberId.Equals(_id))
                {
                    memberInfoList.Remove(memberInfoList[i]);
                }
            }
        }

        /// <summary>
        /// Releases every member, then the list itself. memberInfoList is null afterwards, so the
        /// instance cannot be used again.
        /// </summary>
        public void Remove()
        {
            for (int i = 0; i < memberInfoList.Count; ++i)
            {
                memberInfoList[i].Remove();
            }
            memberInfoList.Clear();
            memberInfoList = null;
        }
        #endregion
    }

    /// <summary>
    /// A received invitation. The guild fields come from the nested clan_info dictionary, while the
    /// top-level nickname and userid are stored as leaderName and leaberId. The whole top-level
    /// dictionary also becomes the only member entry, so it must carry the character keys that
    /// ClanCharaInfo reads.
    /// </summary>
    public class InvitedGuildInfo : ClanInfo
    {
        public InvitedGuildInfo(Dictionary<string, object> _info)
        {
            SetClanInfo(SYDefine.convertObjectToDictionary(_info["clan_info"]));
            this.leaderName = SYDefine.convertObjectToString(_info["nickname"]);
            this.leaberId = SYDefine.convertObjectToString(_info["userid"]);
            this.memberInfoList = new List<ClanMemberInfo>();
            var memberInfo = new ClanMemberInfo(_info);
            this.memberInfoList.Add(memberInfo);
        }
    }

    /// <summary>
    /// A guild from a search or application list: the guild fields plus leader details read through
    /// the key-aware overload. leaberId and memberInfoList are never set, so they stay null.
    /// </summary>
    public class JoinGuildInfo : ClanInfo
    {
        public string leaderCharacterId;
        public string leaderJob; // "leader_job": "1"

        public JoinGuildInfo(Dictionary<string, object> _info)
        {
            SetClanInfo(_info);
            this.leaderCharacterId = SYDefine.convertObjectToString(_info, "leader_character_id");
            this.leaderJob = SYDefine.convertObjectToString(_info, "leader_job");
            this.leaderName = SYDefine.convertObjectToString(_info, "leader_nickname");
        }
    }


    // 길드 구성
    #region 길드 규칙 관리

    private int charaLevelSort = 20;
    /// <summary>
    /// Highest level key found by init in the character experience tables; 0 until init runs.
    /// Together with charaLevelSort (20) it defines the level bands: band n covers (n-1)*20+1 to
    /// min(n*20, charaMaxLevel). For example, with a maximum of 50 the bands are 1-20, 21-40 and
    /// 41-50.
    /// </summary>
    private int charaMaxLevel;

    /// <summary>
    /// Pending join requests from the last clan_join_requested_info reply. The list is cleared at
    /// the start of each reply, filtered locally by the SetConfirmList overloads, and shrunk by
    /// ConfirmRemove.
    /// </summary>
    private List<ConfirmInfo> confirmInfoList = new List<ConfirmInfo>();

    /// <summary>
    /// Widgets and filter state of the approval tab. sortType is the selected level band, where 0
    /// means all levels. Marked Serializable so that Unity serializes the widget references set in
    /// the inspector.
    /// </summary>
    [Serializable]
    public class GuildConfirmUI
    {
        public ScrollUI scrollUI;
        public UIInput inputName;
        public UILabel labellv;
        int sortType;

        public void SetSortType(int _sortType)
        {
            sortType = _sortType;
        }

        public int GetSortType()
        {
            return sortType;
        }
    }
    /// <summary>
    /// Set in the inspector; every confirm-tab method reads its widgets through this field.
    /// </summary>
    public GuildConfirmUI guildConfirm;

    #endregion

    // 길드 정보
    #region 길드 정보
    [Serializable]
    public class GuildInfoUI
    {
        public ScrollUI scrollUI;
        // 길드창
        public UILabel labelGuildName;
        public UILabel labelGuildLeaderName;
        public UILabel labelGuildLevel;
        public UILabel labelGuildExp;
        public UISlider sliderGuildExp;
        public UILabel labelMemberCount;
        public UILabel labelArenaTime;
        // 길드원 USER 정보
        public UILabel labelMemberName;
        public UILabel labelMemberLevel;
        public UILabel labelMemberPont;
        public UILabel labelPointMax;
        public UISprite spriteJobIcon;
        public UITexture spriteHeadIcon;
    }

    /// <summary>
    /// Guild card widgets, filled by SetGuildInfo and SetMemberCharaInfo.
    /// </summary>
    public GuildInfoUI guildInfo;

    /// <summary>
    /// Sets every panel root in a fixed argument order: join, guild list, info, menu, invite,
    /// confirm, expel/delegate. Each TabChange case passes exactly one true.
    /// </summary>
    private void objSetActive(bool _join, bool _joinGuild, bool _info, bool _menu, bool _invite, bool _confirm, bool _menuOut)
    {
        objJoin.SetActive(_join);
        objJoinGuild.SetActive(_joinGuild);
        objGuilInfo.SetActive(_info);
        objGuildMenu.SetActive(_menu);
        objGuildInvite.SetActive(_invite);
        objGuildConfirm.SetActive(_confirm);
        objGuildMenuOut_Delegate.SetActive(_menuOut);
    }

    #endregion

    // 길드 초대
    #region 길드 초대

    private List<ClanMemberInfo> inviteList;

    /// <summary>
    /// Widgets and level band of the invite tab. sortType has the same meaning as in GuildConfirmUI
    /// and is sent to the server by RequestInviteSearch.
    /// </summary>
    [Serializable]
    public class GuildInviteUI
    {
        public ScrollUI scrollUI;
        public UIInput inputName;
        public UILabel labellv;
        int sortType;
        public void SetSortType(int _sortType)
        {
            sortType = _sortType;
        }

        public int GetSortType()
        {
            return sortType;
        }
    }
    /// <summary>
    /// Set in the inspector and used by every invite-tab method.
    /// </summary>
    public GuildInviteUI guildInvite;

    #endregion

    // 길드 검색
    #region 길드 검색
    [Serializable]
    public class JoinGuildUI
    {
        /// <summary>
        /// Widgets and filters of the guild list panel shared by the JoinGuild, GuildApplication
        /// and GuildInvited tabs. auto is the auto-accept filter and levelType the guild level
        /// range (0, 1 or 2).
        /// </summary>
        public GameObject objGuild;
        public ScrollUI scrollUI;
        public UIInput InputSearchName;
        public UILabel labelTypeLvel;
        public UILabel labelTypeAuto;
        bool auto;
        int levelType;

        public bool GetAuto()
        {
            return auto;
        }
        /// <summary>
        /// Changes the flag and its label together, so the label text id follows the flag.
        /// </summary>
        public void SetAuto(bool _auto)
        {
            auto = _auto;
            labelTypeAuto.text = Define.GetSYServerText(auto ? 30117 : 30108);
        }

        public int GetLevelType()
        {
            return levelType;
        }

        /// <summary>
        /// Stores the level choice only; OnJoinSort updates the label separately.
        /// </summary>
        public  void SetLevelType(int _type)
        {
            levelType = _type;
        }

    }
    /// <summary>
    /// Set in the inspector; shared by all three guild list tabs.
    /// </summary>
    public JoinGuildUI joinGuild;

    #endregion

    // 길드 메뉴
    #region 길드 메뉴
    private List<JoinGuildInfo> joinClanInfoList;
    /// <summary>
    /// Data behind the shared guild list panel: joinClanInfoList holds search and application
    /// results, and invitedClanInfoList holds received invitations. SetJoinGuildList swaps in a new
    /// empty list each time one of those tabs opens.
    /// </summary>
    private List<InvitedGuildInfo> invitedClanInfoList;

    /// <summary>
    /// objLeader and objMember are alternative button sets chosen by SetGuildMeun. The paired
    /// auto-join buttons and sprites are driven by SetAutoJoin.
    /// </summary>
    [Serializable]
    public class GuildMeunUI
    {
        public GameObject objLeader;
        public GameObject objMember;
        public UILabel labelGuildName;
        public UIScaleButton buttonAutoJoinOn;
        public UISprite spriteAutoJoinOn;
        public UIScaleButton buttonAutoJoinOff;
        public UISprite spriteAutoJoinOff;
        public Transform tranGuildName;
    }
    /// <summary>
    /// Set in the inspector and read only by the menu methods.
    /// </summary>
    public GuildMeunUI guildMeun;

    #endregion

    // 길드 탈퇴
    #region 길드 탈퇴
    [Serializable]
    public class GuildOutDelegateUI
    {
        /// <summary>
        /// Panel shared by the expulsion and delegation tabs. labelMember shows the list length
        /// over the member maximum, and sortType holds the selected level band.
        /// </summary>
        public ScrollUI scrollUI;
        public UILabel labelMember;
        public UIInput inputName;
        public UILabel labellv;

        int sortType;
        public void SetSortType(int _sortType)
        {
            sortType = _sortType;
        }

        public int GetSortType()
        {
            return sortType;
        }
    }
    /// <summary>
    /// Set in the inspector; its mode is chosen from guildType when lists are built.
    /// </summary>
    public GuildOutDelegateUI guildOutDelegate;

    #endregion

    /// <summary>
    /// Set when a leader withdraws from a guild that still has other members. The delegation tab
    /// opens, and after the handover OnDelegatetClick sends clan_withdraw instead of returning to
    /// the info tab. OnReaderClick and RequestDismiss clear it.
    /// </summary>
    private bool withdraw;

    #region SYLayer

    /// <summary>
    /// Entry point of the layer. charaMaxLevel must be computed before any level band is built, so
    /// it comes first. The opening tab then depends on the cached clan data: none opens Join,
    /// otherwise the guild record is requested and the info tab opens in its reply.
    /// </summary>
    public override void init()
    {
        SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);

        var claninfo = SYGameDataManager.Instance.getClanInfo();
        ArrayList ar = (ArrayList)SYGameInfoManager.Instance.getData("character_exp_table_list");

        // Keeps the largest level key across all experience tables, skipping tables with one entry
        // or none. For example, keys 1 to 60 in one table and 1 to 50 in another give 60. A key
        // that is not an integer makes int.Parse throw.
        foreach (Dictionary<string, object> _info in ar)
        {
            var expTable = (Dictionary<string, object>)_info["exp_table"];
            if (expTable.Count <= 1)
                continue;
            foreach (KeyValuePair<string, object> kdata in expTable)
            {
                var level = int.Parse(kdata.Key);
                if (level > this.charaMaxLevel)
                    this.charaMaxLevel = level;
            }

        }

        initCuildInfo();

        if (claninfo == null)
        {
            TabChange(eGuildType.Join);
        }
        else
        {
            RequestGuildInfo(claninfo["clan_id"].ToString());
        }

        // PlayerPrefs.GetString returns an empty string for a key that was never written. The
        // tutorial popup therefore shows only until "Y" is stored the first time.
        if (PlayerPrefs.GetString("GuildUIFirst").Length == 0)
        {
            SYPopupManager.Instance.pushPopup(Popup_Index.Tutorial_Ex6);
            PlayerPrefs.SetString("GuildUIFirst", "Y");
        }
    }

    /// <summary>
    /// Expects clanInfo to be non-null. Afterwards clanInfo is null, so OnHeaderBtnClick treats the
    /// player as having no guild.
    /// </summary>
    private void ClanInfoRemove()
    {
        clanInfo.Remove();
        clanInfo = null;
    }

    /// <summary>
    /// Asynchronous: the reply goes to resulGuildInfo, which builds clanInfo and opens the info
    /// tab. It is used on entry, after creating a guild and after joining one.
    /// </summary>
    private void RequestGuildInfo(string _id)
    {
        WebObject web = new WebObject();
        web.WebEvent += resulGuildInfo;
        web.setParam("command", "clan_info");
        web.setParam("clan_id", _id);
        WebConnector.Instance.request(web);
    }

    /// <summary>
    /// Here state arrives as a string and is parsed with int.Parse, while the other handlers use
    /// convertObjectToInt. On success clanInfo is replaced with a new instance built from info, and
    /// then the info tab opens; failures are shown through ServerState.
    /// </summary>
    private void resulGuildInfo(Dictionary<string, object> result)
    {
        int state = int.Parse((string)result["state"]);
        if (state == (int)SYDefine.ServerState.success)
        {
            clanInfo = new ClanInfo(SYDefine.convertObjectToDictionary(result["info"]));
            TabChange(eGuildType.GuildInfo);
        }
        else
            ServerState(state);
    }

    /// <summary>
    /// Central navigation. Selecting the tab that is already open returns at once, so a tab's
    /// contents are rebuilt only when it is entered. guildType is set before the panel is filled
    /// because SetJoinGuildList and SetGuildOutDelegateUI branch on it.
    /// </summary>
    private void TabChange(eGuildType _guildType)
    {
        if (guildType == _guildType)
            return;

        guildType = _guildType;

        switch (guildType)
        {
            case eGuildType.Join:       // 길드 생성/검색창
                SYSceneManager.Instance.SetPageTitle(30001);
                objSetActive(true, false, false, false, false, false, false);
                break;
            case eGuildType.JoinGuild:        // 길드 검색
                SYSceneManager.Instance.SetPageTitle(30101);
                SetJoinGuildList();
                objSetActive(false, true, false, false, false, false, false);
                break;
            // GuildApplication and GuildInvited set no page title here. GuildMenu's title is
            // chosen inside SetGuildMeun depending on whether the player leads the guild.
            case eGuildType.GuildApplication:
                SetJoinGuildList();
                objSetActive(false, true, false, false, false, false, false);
                break;
            case eGuildType.GuildInfo:       // 길드창
                SYSceneManager.Instance.SetPageTitle(30301);
                SetGuildInfo();
                objSetActive(false, false, true, false, false, false, false);
                break;
            case eGuildType.GuildMenu:      // 길드 설정
                SetGuildMeun();
                objSetActive(false, false, false, true, false, false, false);
                break;
            case eGuildType.GuildInvite:    // 길드초대
                SYSceneManager.Instance.SetPageTitle(30701);
                SetGuildInviteInfo();
                objSetActive(false, false, false, false, true, false, false);
                break;
            case eGuildType.GuildConfirm:   // 승인
                SYSceneManager.Instance.SetPageTitle(30801);
                SetGuildConfirmInfo();
                objSetActive(false, false, false, false, false, true, false);
                break;
            // Expulsion and delegation share one panel and one builder. SetGuildOutDelegateUI
            // reads guildType to pass the mode flag to each row.
            case eGuildType.GuildMemberOut: // 멤버탈퇴
                SYSceneManager.Instance.SetPageTitle(30901);
                SetGuildOutDelegateUI();
                objSetActive(false, false, false, false, false, false, true);
                break;
            case eGuildType.GuildDelegate:  // 위임
                SYSceneManager.Instance.SetPageTitle(31001);
                SetGuildOutDelegateUI();
                objSetActive(false, false, false, false, false, false, true);
                break;
            case eGuildType.GuildInvited:  // 초대받은 리스트
                SetJoinGuildList();
                objSetActive(false, true, false, false, false, false, false);
                break;
        }
    }

        // 길드생성
        #region

        /// 길드 생성 버튼 클릭
        private void OnCreatGuildClick()
        {
            // The name-input popup receives this object, the callback name resultCreatGuild and
            // the command to send. creatGuild true marks creation; RequestNameChange passes false
            // with the same popup.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("gameobject", this.gameObject);
            dic.Add("funcName", "resultCreatGuild");
            dic.Add("command", "clan_make");
            dic.Add("creatGuild", true);
            SYPopupManager.Instance.pushPopup(Popup_Index.Guild_InputName, dic);
        }

        /// <summary>
        /// Reply named as funcName in OnCreatGuildClick. On success the new guild dictionary is
        /// cached and the full record is fetched, which opens the info tab. Other states are not
        /// passed to ServerState here.
        /// </summary>
        public void resultCreatGuild(Dictionary<string, object> result)
        {
            var state = SYDefine.convertObjectToInt(result["state"]);

            if (state == (int)SYDefine.ServerState.success)
            {
                SYGameDataManager.Instance.setClanInfo(SYDefine.convertObjectToDictionary(result["info"]));
                Dictionary<string, object> ClanInfo = SYGameDataManager.Instance.getClanInfo();

                // clan_id is read back from the cache just written, so the request uses the same
                // id the cache holds.
                RequestGuildInfo(ClanInfo["clan_id"].ToString());
            }
        }
        #endregion

        // 서버에러
        #region

        private void ServerState(int _state)
        {
            // Maps known failure codes to a popup with a title, a message and one done button. -1
            // and any code not listed show nothing.
            switch (_state)
            {
                case -1:
                    break;
                case (int)SYDefine.ServerState.already_has_clan:
                    {
                        PopupCommon popup = PopupCommon.show();
                        popup.setTitle(Define.GetSYServerText(30733));
                        popup.setMessage(Define.GetSYServerText(30725));
                        popup.addDoneButton(Define.GetSYServerText(30206), null);
                    }
                    break;
                case (int)SYDefine.ServerState.invite_count_max_over:
                    {
                        PopupCommon popup = PopupCommon.show();
                        popup.setTitle(Define.GetSYServerText(30732));
                        popup.setMessage(Define.GetSYServerText(30726));
                        popup.addDoneButton(Define.GetSYServerText(30206), null);
                    }
                    break;
                case (int)SYDefine.ServerState.not_found_target:
                    {
                        PopupCommon popup = PopupCommon.show();
                        popup.setTitle(Define.GetSYServerText(30732));
                        popup.setMessage(Define.GetSYServerText(30727));
                        popup.addDoneButton(Define.GetSYServerText(30206), null);
                    }
                    break;
                case (int)SYDefine.ServerState.member_count_max_over:
                    {
                        PopupCommon popup = PopupCommon.show();
                        popup.setTitle(Define.GetSYServerText(30733));
                        popup.setMessage(Define.GetSYServerText(30728));
                        popup.addDoneButton(Define.GetSYServerText(30206), null);
                    }
                    break;
                case (int)SYDefine.ServerState.low_clan_level:
                    {
                        PopupCommon popup = PopupCommon.show();
                        popup.setTitle(Define.GetSYServerText(30732));
                        popup.setMessage(Define.GetSYServerText(30729));
                        popup.addDoneButton(Define.GetSYServerText(30206), null);
                    }
                    break;
                case (int)SYDefine.ServerState.already_gave_invitation:
                    {
                        PopupCommon popup = PopupCommon.show();
                        popup.setTitle(Define.GetSYServerText(30207));
                        popup.setMessage(Define.GetSYServerText(30730));
                        popup.addDoneButton(Define.GetSYServerText(30206), null);
                    }
                    break;
                case (int)SYDefine.ServerState.not_appropriate_state:
                    {
                        PopupCommon popup = PopupCommon.show();
                        popup.setTitle(Define.GetSYServerText(30732));
                        popup.setMessage(Define.GetSYServerText(30731));
                        popup.addDoneButton(Define.GetSYServerText(30206), null);
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        // 리스트 정렬
        #region 정렬
        private void OnSetSort(int _type)
        {
            // Receives the index chosen in the sort popup and routes it to the current tab's
            // handler. These handlers only update the label and the stored sort type; nothing is
            // reloaded until the matching search button is pressed. GuildApplication falls to
            // default and GuildInvited breaks, so neither changes anything.
            switch (guildType)
            {
                case eGuildType.Join:
                    break;
                case eGuildType.JoinGuild:
                    OnJoinSort(_type);
                    break;
                case eGuildType.GuildInfo:
                    break;
                case eGuildType.GuildMenu:
                    break;
                case eGuildType.GuildInvite:
                    OnInviteSort(_type);
                    break;
                case eGuildType.GuildConfirm:
                    OnConfirmSort(_type);
                    break;
                case eGuildType.GuildMemberOut:
                    OnOutDelegateSort(_type);
                    break;
                case eGuildType.GuildDelegate:
                    OnOutDelegateSort(_type);
                    break;
                case eGuildType.GuildInvited:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// _dic carries targetObject and dicSort, a map from label text to sort index, built by the
        /// TypeLevel click handlers.
        /// </summary>
        private void OnSortClick(Dictionary<string, object> _dic)
        {
            SYPopupManager.Instance.pushPopup(Popup_Index.Guild_Sort, _dic);
        }
        #endregion

        // 가입 길드 검색 버튼
        #region 가입 길드 검색
        private void OnJoinGuildClick()
        {
            TabChange(eGuildType.JoinGuild);
        }
        #endregion

        // 초대받은 길드
        #region 초대받은 길드

        private void OnInvitedClick()
        {
            TabChange(eGuildType.GuildInvited);
        }
        #endregion

        // 가입신청 버튼
        #region 가입신청 버튼클릭
        private void OnJoinListClick()
        {
            TabChange(eGuildType.GuildApplication);
        }
        #endregion

        /// <summary>
        /// Back navigation. From GuildInfo or Join it returns true without navigating. From other
        /// tabs it goes to Join when there is no guild, from GuildMenu to GuildInfo, and from any
        /// other guild tab to GuildMenu, then returns false.
        /// </summary>
        public override bool OnHeaderBtnClick()
        {
            if (guildType == eGuildType.GuildInfo ||
                guildType == eGuildType.Join)
            {
                return true;
            }

            TabChange(clanInfo == null ? eGuildType.Join :
                                        (guildType == eGuildType.GuildMenu ? 
                                        eGuildType.GuildInfo : eGuildType.GuildMenu));
            return false;   // 사운드 effect 연출 실행 안함
        }

        #endregion

        // 길드 가입 승인
        #region 길드 가입

        private void SetGuildConfirmInfo()
        {
            // Clears the rows and resets the label, then refetches; rows are drawn in
            // resulConfirmInfo. The stored sort type is not reset, so a later level search reuses
            // the previous band.
            guildConfirm.scrollUI.Clear();
            guildConfirm.labellv.text = Define.GetSYServerText(30113);

            RequestConfirmInfo();
        }
        private void RequestConfirmInfo()
        {
            WebObject web = new WebObject();
            web.WebEvent += resulConfirmInfo;
            web.setParam("command", "clan_join_requested_info");
            WebConnector.Instance.request(web);
        }

        /// <summary>
        /// Rebuilds confirmInfoList from info and draws one row per request. On failure the list
        /// stays empty after the Clear, and ServerState shows the error.
        /// </summary>
        private void resulConfirmInfo(Dictionary<string, object> result)
        {
            int state = SYDefine.convertObjectToInt(result["state"]);
            confirmInfoList.Clear();

            if (state == (int)SYDefine.ServerState.success)
            {
                ArrayList ar = SYDefine.convertObjectToArray(result["info"]);
                foreach (var obj in ar)
                {
                    confirmInfoList.Add(new ConfirmInfo(SYDefine.convertObjectToDictionary(obj)));

                    // Rows here are initialised from the raw dictionary, while SetConfirmList
                    // passes the ConfirmInfo object to a different init overload.
                    GameObject guildMember = SYResourceManager.loadAssetResourcesGameObject("ui_guild", "ItmeGuildConfirmUI");
                    guildConfirm.scrollUI.AddDragItem(guildMember);
                    ItmeGuildConfirmUI guildConfirmUI = guildMember.GetComponent<ItmeGuildConfirmUI>();
                    guildConfirmUI.init(SYDefine.convertObjectToDictionary(obj), this.gameObject);
                }
            }
            else
                ServerState(state);

        }

        /// <summary>
        /// Redraws every cached request without a server call; used after a request is removed.
        /// </summary>
        private void SetConfirmList()
        {
            guildConfirm.scrollUI.Clear();
            for (int i = 0; i < confirmInfoList.Count; ++i)
            {
                GameObject guildMember = SYResourceManager.loadAssetResourcesGameObject("ui_guild", "ItmeGuildConfirmUI");
                guildConfirm.scrollUI.AddDragItem(guildMember);
                ItmeGuildConfirmUI guildConfirmUI = guildMember.GetComponent<ItmeGuildConfirmUI>();
                guildConfirmUI.init(confirmInfoList[i], this.gameObject);
            }
        }

        /// <summary>
        /// Keeps requests whose user name contains _name. String.Contains is an ordinal,
        /// case-sensitive substring test.
        /// </summary>
        private void SetConfirmList(string _name)
        {
            guildConfirm.scrollUI.Clear();

            for (int i = 0; i < confirmInfoList.Count; ++i)
            {
                if (confirmInfoList[i].userName.Contains(_name))
                {
                    GameObject guildMember = SYResourceManager.loadAssetResourcesGameObject("ui_guild", "ItmeGuildConfirmUI");
                    guildConfirm.scrollUI.AddDragItem(guildMember);
                    ItmeGuildConfirmUI guildConfirmUI = guildMember.GetComponent<ItmeGuildConfirmUI>();
                    guildConfirmUI.init(confirmInfoList[i], this.gameObject);
                }
            }
        }

        /// <summary>
        /// Inclusive range: 21-40 keeps characters at level 21 and at level 40.
        /// </summary>
        private void SetConfirmList(int _levelMin, int _levelMax)
        {
            guildConfirm.scrollUI.Clear();

            for (int i = 0; i < confirmInfoList.Count; ++i)
            {
                if (_levelMin <= confirmInfoList[i].level && _levelMax >= confirmInfoList[i].level)
                {
                    GameObject guildMember = SYResourceManager.loadAssetResourcesGameObject("ui_guild", "ItmeGuildConfirmUI");
                    guildConfirm.scrollUI.AddDragItem(guildMember);
                    ItmeGuildConfirmUI guildConfirmUI = guildMember.GetComponent<ItmeGuildConfirmUI>();
                    guildConfirmUI.init(confirmInfoList[i], this.gameObject);
                }
            }
        }

        /// <summary>
        /// Works on the local list only. It then redraws every remaining request, which drops any
        /// name or level filter that was showing.
        /// </summary>
        private void ConfirmRemove(string _id)
        {
            for (int i = 0; i < confirmInfoList.Count; ++i)
            {
                if (confirmInfoList[i].userId.Equals(_id))
                {
                    confirmInfoList.Remove(confirmInfoList[i]);
                }
            }
            SetConfirmList();
        }

        /// <summary>
        /// Changes only the local list and the rows.
        /// </summary>
        private void OnConfirmDenyClick(string _id)
        {
            // 거부
            ConfirmRemove(_id);
        }

        /// <summary>
        /// The ConfirmInfo is looked up before ConfirmRemove deletes it, and the new member shares
        /// its character collections. _dic must contain playerId and info; info is written to the
        /// cached clan data.
        /// </summary>
        private void OnConfirmAcceptClick(Dictionary<string, object> _dic)
        {
            var id = _dic["playerId"].ToString();
            this.clanInfo.memberInfoList.Add(new ClanMemberInfo(GetConfirmInfo(id)));
            ConfirmRemove(id);
            SYGameDataManager.Instance.setClanInfo(SYDefine.convertObjectToDictionary(_dic, "info"));
        }

        /// <summary>
        /// First request whose userId matches, or null. A null result makes the ClanMemberInfo
        /// constructor in OnConfirmAcceptClick throw.
        /// </summary>
        private ConfirmInfo GetConfirmInfo(string _id)
        {
            for (int i = 0; i < confirmInfoList.Count; ++i)
            {
                if (confirmInfoList[i].userId.Equals(_id))
                {
                    return confirmInfoList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Updates only the label and the stored band. Worked example with charaMaxLevel 50: type 3
        /// gives min 41 and max min(60, 50) = 50.
        /// </summary>
        private void OnConfirmSort(int _type)
        {
            if (_type == 0)
            {
                guildConfirm.labellv.text = Define.GetSYServerText(30113);
            }
            else
            {
                int min = ((_type - 1) * charaLevelSort) + 1;
                int max = (_type * charaLevelSort) >= charaMaxLevel ? charaMaxLevel : (_type * charaLevelSort);
                guildConfirm.labellv.text = Define.GetSYServerText(30734, min.ToString(), max.ToString());
            }

            guildConfirm.SetSortType(_type);
        }

        /// <summary>
        /// Builds the sort choices: index 0 for all levels, then one entry per 20-level band. The
        /// loop stops at the first band whose upper bound reaches charaMaxLevel, so at least one
        /// band is added. With a maximum of 50 this yields 1-20 as 1, 21-40 as 2 and 41-50 as 3.
        /// </summary>
        private void OnConfirmTypeLevelClick()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("targetObject", this.gameObject);

            Dictionary<string, object> dicSort = new Dictionary<string, object>();
            dicSort.Add(Define.GetSYServerText(30113), 0);

            int band = 1;
            int firstMinLevel = 1;

            while (true)
            {
                int levelMax = band * charaLevelSort;
                if (levelMax >= charaMaxLevel)
                {
                    dicSort.Add(Define.GetSYServerText(30734,
                                        firstMinLevel.ToString(), charaMaxLevel.ToString()), band);
                    break;
                }

                dicSort.Add(Define.GetSYServerText(30734,
                                        firstMinLevel.ToString(), levelMax.ToString()), band);

                band++;
                firstMinLevel = levelMax + 1;
            }

            dic.Add("dicSort", dicSort);
            OnSortClick(dic);
        }

        /// <summary>
        /// Filters the cached requests locally with the same band arithmetic as OnConfirmSort. Type
        /// 0 covers 1 to charaMaxLevel.
        /// </summary>
        private void OnConfirmSearchLevelClick()
        {
            if (guildConfirm.GetSortType() == 0)
            {
                SetConfirmList(1, charaMaxLevel);
            }
            else
            {
                int levelMin = ((guildConfirm.GetSortType() - 1) * charaLevelSort) + 1;
                int levelMax = (guildConfirm.GetSortType() * charaLevelSort) >= charaMaxLevel ? charaMaxLevel : (guildConfirm.GetSortType() * charaLevelSort);
                SetConfirmList(levelMin, levelMax);
            }
        }

        /// <summary>
        /// An empty input is ignored, so the current rows stay.
        /// </summary>
        private void OnConfirmNameSearchClick()
        {
            if (guildConfirm.inputName.value.Length == 0)
            {
                return;
            }
            SetConfirmList(guildConfirm.inputName.value);
        }


        #endregion

        #region 길드인포

        public void initCuildInfo()
        {
        }

        /// <summary>
        /// Fills the guild card from clanInfo. memberIndex restarts at 0, and the first member is
        /// shown, so memberInfoList must have at least one entry.
        /// </summary>
        private void SetGuildInfo()
        {
            memberIndex = 0;
            guildInfo.scrollUI.Clear();

            // 길드정보
            guildInfo.labelGuildName.text = clanInfo.name;
            guildInfo.labelGuildLeaderName.text = clanInfo.leaderName;
            guildInfo.labelGuildLevel.text = clanInfo.level.ToString();
            guildInfo.labelArenaTime.gameObject.SetActive(false);
            guildInfo.labelMemberCount.text = clanInfo.memberCount + "/" + clanInfo.memberCountMax;

            // 길드경험치
            var clan_level_list = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("clan_level_list");
            // clan_level_list values are treated as the exp at which each level starts. Progress
            // is (exp - start of this level) / (start of next level - start of this level). For
            // example, starts of 500 and 1000 with exp 595 give 95 / 500 = 0.19, shown as 19%. The
            // next level's key must exist or the lookup throws.
            var maxexp = int.Parse(clan_level_list[(clanInfo.level + 1).ToString()].ToString()) - int.Parse(clan_level_list[(clanInfo.level).ToString()].ToString());
            var exp = clanInfo.exp - int.Parse(clan_level_list[(clanInfo.level).ToString()].ToString());
            var pro = (float)exp / (float)maxexp;

            guildInfo.sliderGuildExp.value = pro;
            pro *= 100f;
            // The N0 format shows no decimals, so 19.4 is shown as "19" and 19.6 as "20".
            guildInfo.labelGuildExp.text = pro.ToString("N0") + "%";

            // 길드 정보
            SetMemberCharaInfo(clanInfo.memberInfoList[memberIndex]);
        }

        /// <summary>
        /// Shows one member's name, head icon, level and job. Both point labels are filled with "0"
        /// whichever member is shown.
        /// </summary>
        private void SetMemberCharaInfo(ClanMemberInfo _meberInfo)
        {
            guildInfo.labelMemberName.text = _meberInfo.memberName;
            guildInfo.spriteHeadIcon.mainTexture = DefineIcon.GetCharacterHeadIcon(_meberInfo.charaInfo.id, _meberInfo.charaInfo.jobId);
            // NGUI's MakePixelPerfect resizes the widget to the newly assigned texture.
            guildInfo.spriteHeadIcon.MakePixelPerfect();
            guildInfo.labelMemberLevel.text = _meberInfo.charaInfo.level.ToString();
            guildInfo.spriteJobIcon.spriteName = DefineIcon.GetJobIconName_x80(_meberInfo.charaInfo.jobId);
            guildInfo.labelPointMax.text = Define.GetSYServerText(30315, "0");
            guildInfo.labelMemberPont.text = Define.GetSYServerText(30314, "0");
        }

        private void OnMenuClick()
        {
            TabChange(eGuildType.GuildMenu);
        }

        /// <summary>
        /// Shows a fixed notice popup; OnArenaClick uses the same text ids.
        /// </summary>
        private void OnMedalsClick()
        {
            PopupCommon popup = PopupCommon.show();
            popup.setTitle(Define.GetSYServerText(97021));
            popup.setMessage(Define.GetSYServerText(97022));
            popup.addDoneButton(Define.GetSYServerText(40216), null);
        }

        /// <summary>
        /// Reads settings.urls.clan_help, removes every backslash (for example the escaped \/ form
        /// that JSON allows for a slash) and opens the result in the web popup.
        /// </summary>
        private void OnHelpClick()
        {
            Dictionary<string, object> settings = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("settings");
            Dictionary<string, object> web = (Dictionary<string, object>)settings["urls"];
            var clan_help_url = web["clan_help"].ToString().Replace("\\", string.Empty);
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("webPath", clan_help_url);
            SYPopupManager.Instance.pushPopup(Popup_Index.PopupWeb, dic);
        }

        private void OnCommunityClick()
        {
            SYPopupManager.Instance.pushPopup(Popup_Index.Guild_Windows);
        }

        private void OnRewordClick()
        {

        }

        /// <summary>
        /// Moves back one member and stops at 0. From index 1 it goes to 0, and from 0 the
        /// decrement gives -1, which the check turns back into 0.
        /// </summary>
        private void OnLeftClick()
        {
            memberIndex = (--memberIndex) <= 0 ? 0 : memberIndex;
            SetMemberCharaInfo(clanInfo.memberInfoList[memberIndex]);
        }

        /// <summary>
        /// Moves forward one member, capped at the last index. With 3 members, index 2 becomes 3,
        /// is over 2, and is set back to 2.
        /// </summary>
        private void OnRightClick()
        {
            memberIndex = (++memberIndex) > clanInfo.memberInfoList.Count - 1 ? clanInfo.memberInfoList.Count - 1 : memberIndex;
            SetMemberCharaInfo(clanInfo.memberInfoList[memberIndex]);
        }

        /// <summary>
        /// Same fixed notice as OnMedalsClick.
        /// </summary>
        private void OnArenaClick()
        {
            PopupCommon popup = PopupCommon.show();
            popup.setTitle(Define.GetSYServerText(97021));
            popup.setMessage(Define.GetSYServerText(97022));
            popup.addDoneButton(Define.GetSYServerText(40216), null);
        }

        #endregion

        #region 길드초대

        /// <summary>
        /// Resets the label and the band to 0. The cached candidates are reused when present, and a
        /// null or empty cache triggers a new recommendation request. The cache lives across tab
        /// changes, so returning shows the last list, including any search results.
        /// </summary>
        private void SetGuildInviteInfo()
        {
            guildInvite.scrollUI.Clear();
            guildInvite.labellv.text = Define.GetSYServerText(30113);
            guildInvite.SetSortType(0);
            if (inviteList == null)
            {
                inviteList = new List<ClanMemberInfo>();
                RequestRecommendUsers();
            }
            else
            {
                if (inviteList.Count == 0)
                    RequestRecommendUsers();
                else
                    SetInviteListUI();
            }
        }

        /// <summary>
        /// clan_user_search without search_type; the reply replaces inviteList in
        /// resulRecommendUsers.
        /// </summary>
        private void RequestRecommendUsers()
        {
            WebObject web = new WebObject();
            web.WebEvent += resulRecommendUsers;
            web.setParam("command", "clan_user_search");
            WebConnector.Instance.request(web);
        }

        /// <summary>
        /// Shared by the recommendation and both search requests, so any search replaces the whole
        /// candidate list. On failure inviteList keeps its previous entries and nothing is redrawn.
        /// </summary>
        private void resulRecommendUsers(Dictionary<string, object> result)
        {
            int state = SYDefine.convertObjectToInt(result["state"]);

            if (state == (int)SYDefine.ServerState.success)
            {
                inviteList.Clear();

                ArrayList ar = SYDefine.convertObjectToArray(result["info"]);
                foreach (var obj in ar)
                {
                    // character_id 가 빈문자열이 온다 초대 리스트에서 제외 하기 위해
                    Dictionary<string, object> dicObj = (Dictionary<string, object>)obj;
                    // Entries with no character_id are skipped, as the comment above notes.
                    string characterId = SYDefine.convertObjectToString(dicObj, "character_id");
                    if (characterId == null || characterId.Length == 0) continue;

                    inviteList.Add(new ClanMemberInfo(SYDefine.convertObjectToDictionary(obj)));
                }
                SetInviteListUI();
            }
            else
                ServerState(state);
        }

        /// <summary>
        /// Rebuilds one invite row per cached candidate.
        /// </summary>
        private void SetInviteListUI()
        {
            guildInvite.scrollUI.Clear();
            for (int i = 0; i < inviteList.Count; ++i)
            {
                GameObject searchMember = SYResourceManager.loadAssetResourcesGameObject("ui_guild", "ItmePlayerInviteUI");
                guildInvite.scrollUI.AddDragItem(searchMember);
                ItmePlayerInviteUI searchMemberUI = searchMember.GetComponent<ItmePlayerInviteUI>();
                searchMemberUI.init(inviteList[i], this.gameObject, true);
            }
        }

        /// <summary>
        /// Removes only the first candidate with that id, then stops.
        /// </summary>
        private void InviteListRemove(string _playerId)
        {
            for (int i = 0; i < inviteList.Count; ++i)
            {
                if (inviteList[i].memberId.Equals(_playerId))
                {
                    inviteList.Remove(inviteList[i]);
                    return;
                }
            }
        }

        /// <summary>
        /// Server name search; results replace inviteList through resulRecommendUsers.
        /// </summary>
        private void RequestInviteSearch(string _name)
        {
            WebObject web = new WebObject();
            web.WebEvent += resulRecommendUsers;
            web.setParam("command", "clan_user_search");
            web.setParam("search_type", "name");
            web.setParam("nickname", _name);
            WebConnector.Instance.request(web);
        }

        /// <summary>
        /// Server level search. The band's two bounds are sent as strings in a JSONObject. Band 2
        /// with charaMaxLevel 50 sends "21" and "40", and band 0 sends "1" and charaMaxLevel.
        /// </summary>
        private void RequestInviteSearch(int _sortType)
        {
            WebObject web = new WebObject();
            web.WebEvent += resulRecommendUsers;
            web.setParam("command", "clan_user_search");
            web.setParam("search_type", "level");

            
            JSONObject levels = new JSONObject();
            if (_sortType == 0)
            {
                levels.Add("1");
                levels.Add(charaMaxLevel.ToString());
            }
            else
            {
                int levelMin = ((_sortType - 1) * charaLevelSort) + 1;
                int levelMax = (_sortType * charaLevelSort) >= charaMaxLevel ? charaMaxLevel : (_sortType * charaLevelSort);

                levels.Add(levelMin.ToString());
                levels.Add(levelMax.ToString());
            }
            web.setParam("level", levels.print());
            WebConnector.Instance.request(web);
        }

        /// <summary>
        /// Drops the invited player from the local list and redraws it. No request is sent by this
        /// method.
        /// </summary>
        private void OnPlayerInviteClick(string _playerId)
        {
            InviteListRemove(_playerId);
            SetInviteListUI();
        }

        /// <summary>
        /// Same label and band arithmetic as OnConfirmSort, for the invite panel.
        /// </summary>
        private void OnInviteSort(int _type)
        {
            if (_type == 0)
            {
                guildInvite.labellv.text = Define.GetSYServerText(30113);
            }
            else
            {
                int min = ((_type - 1) * charaLevelSort) + 1;
                int max = (_type * charaLevelSort) >= charaMaxLevel ? charaMaxLevel : (_type * charaLevelSort);
                guildInvite.labellv.text = Define.GetSYServerText(30734, min.ToString(), max.ToString());
            }

            guildInvite.SetSortType(_type);
        }

        /// <summary>
        /// Builds the same band choices as OnConfirmTypeLevelClick.
        /// </summary>
        private void OnInviteTypeLevelClick()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("targetObject", this.gameObject);

            Dictionary<string, object> dicSort = new Dictionary<string, object>();
            dicSort.Add(Define.GetSYServerText(30113), 0);

            int band = 1;
            int firstMinLevel = 1;

            while (true)
            {
                int levelMax = band * charaLevelSort;
                if (levelMax >= charaMaxLevel)
                {
                    dicSort.Add(Define.GetSYServerText(30734,
                                        firstMinLevel.ToString(), charaMaxLevel.ToString()), band);
                    break;
                }

                dicSort.Add(Define.GetSYServerText(30734,
                                        firstMinLevel.ToString(), levelMax.ToString()), band);

                band++;
                firstMinLevel = levelMax + 1;
            }

            dic.Add("dicSort", dicSort);
            OnSortClick(dic);
        }

        /// <summary>
        /// The invite tab asks the server for the band, whereas the confirm and member tabs filter
        /// their cached lists.
        /// </summary>
        private void OnPlayerSearchLevelClick()
        {
            RequestInviteSearch(guildInvite.GetSortType());
        }

        /// <summary>
        /// An empty name is ignored.
        /// </summary>
        private void OnPlayerNameSearchClick()
        {
            if (guildInvite.inputName.value.Length == 0)
            {
                return;
            }
            RequestInviteSearch(guildInvite.inputName.value);
        }
        #endregion

        #region 길드 가입

        /// <summary>
        /// Runs when one of the three guild list tabs opens. It resets the filters to auto on and
        /// level type 0, clears the panel, gives the tab a new empty list and requests its data.
        /// guildType must already be set, which TabChange does before calling.
        /// </summary>
        public void SetJoinGuildList()
        {
            joinGuild.SetAuto(true);
            joinGuild.SetLevelType(0);
            joinGuild.labelTypeLvel.text = Define.GetSYServerText(30113);
            joinGuild.scrollUI.Clear();

            if (guildType == eGuildType.GuildInvited)
            {
                invitedClanInfoList = new List<InvitedGuildInfo>();
                invitedClanInfoList.Clear();

                RequestInvited();
            }
            else
            {
                if (guildType == eGuildType.JoinGuild)
                {
                    joinClanInfoList = new List<JoinGuildInfo>();
                    joinClanInfoList.Clear();

                    RequestJoinGuild();
                }
                else if (guildType == eGuildType.GuildApplication)
                {
                    joinClanInfoList = new List<JoinGuildInfo>();
                    joinClanInfoList.Clear();

                    RequestJoinApplicationGuild();
                }
            }
        }

        /// <summary>
        /// Fetches the guilds the player has applied to. It shares resulJoinGuild with the search
        /// requests, so the reply lands in joinClanInfoList.
        /// </summary>
        private void RequestJoinApplicationGuild()
        {
            WebObject web = new WebObject();
            web.WebEvent += resulJoinGuild;
            web.setParam("command", "clan_join_request_info");
            web.setParam("auto_accept", "1");
            WebConnector.Instance.request(web);
        }

        /// <summary>
        /// Server name search for guilds. The auto and level filters are not sent.
        /// </summary>
        private void RequestSearchGuild(string _guildName)
        {
            WebObject web = new WebObject();
            web.WebEvent += resulJoinGuild;
            web.setParam("command", "clan_search");
            web.setParam("search_type", "name");
            web.setParam("clan_name", _guildName);
            WebConnector.Instance.request(web);
        }

        /// <summary>
        /// Maps levelType to guild level bounds: 0 gives 1-10, 1 gives 1-5 and 2 gives 6-10; any
        /// other value adds no bounds. auto_accept follows the toggle as "1" or "0".
        /// </summary>
        private void RequestSearchGuild(int _sortType)
        {
            WebObject web = new WebObject();
            web.WebEvent += resulJoinGuild;
            web.setParam("command", "clan_search");
            web.setParam("search_type", "level");
            web.setParam("auto_accept", joinGuild.GetAuto() ? "1" : "0");

            JSONObject levels = new JSONObject();
            if (_sortType == 1)
            {
                levels.Add("1");
                levels.Add("5");
            }
            else if (_sortType == 2)
            {
                levels.Add("6");
                levels.Add("10");
            }
            else if (_sortType == 0)
            {
                levels.Add("1");
                levels.Add("10");
            }
            web.setParam("level", levels.print());
            WebConnector.Instance.request(web);
        }

        /// <summary>
        /// First search when the JoinGuild tab opens. It sends auto_accept 1, the same value
        /// SetJoinGuildList puts in the auto filter.
        /// </summary>
        private void RequestJoinGuild()
        {
            WebObject web = new WebObject();
            web.WebEvent += resulJoinGuild;
            web.setParam("command", "clan_search");
            web.setParam("auto_accept", "1");
            WebConnector.Instance.request(web);
        }

        /// <summary>
        /// Clears the list before checking state, so a failed reply leaves it empty. The panel is
        /// redrawn in both cases.
        /// </summary>
        private void resulJoinGuild(Dictionary<string, object> result)
        {

            joinClanInfoList.Clear();
            int state = SYDefine.convertObjectToInt(result["state"]);

            if (state == (int)SYDefine.ServerState.success)
            {
                ArrayList ar = SYDefine.convertObjectToArray(result["info"]);
                    foreach (var obj in ar)
                        joinClanInfoList.Add(new JoinGuildInfo(SYDefine.convertObjectToDictionary(obj)));
            }
            else
                ServerState(state);

            SetJoinGuildUI();
        }

        private void RequestInvited()
        {
            WebObject web = new WebObject();
            web.WebEvent += resulInvitedGuild;
            web.setParam("command", "clan_invited_info");
            WebConnector.Instance.request(web);
        }

        /// <summary>
        /// Same pattern for invitations: clear, fill on success, and redraw either way.
        /// </summary>
        private void resulInvitedGuild(Dictionary<string, object> result)
        {
            invitedClanInfoList.Clear();
            int state = SYDefine.convertObjectToInt(result["state"]);

            if (state == (int)SYDefine.ServerState.success)
            {
                ArrayList ar = SYDefine.convertObjectToArray(result["info"]);
                foreach (var obj in ar)
                    invitedClanInfoList.Add(new InvitedGuildInfo(SYDefine.convertObjectToDictionary(obj)));
            }
            else
                ServerState(state);

            SetJoinGuildUI();
        }

        /// <summary>
        /// Picks the row kind from guildType at the time of drawing: invitations, applications, or
        /// search results, which is the default branch used for JoinGuild.
        /// </summary>
        private void SetJoinGuildUI()
        {
            joinGuild.scrollUI.Clear();
            if (guildType == eGuildType.GuildInvited)
            {
                for (int i = 0; i < invitedClanInfoList.Count; ++i)
                {
                    LoadGuildInvited(invitedClanInfoList[i]);
                }
            }
            else if (guildType == eGuildType.GuildApplication)
            {
                for (int i = 0; i < joinClanInfoList.Count; ++i)
                {
                    LoadGuildApplication(joinClanInfoList[i]);
                }
            }
            else
            {
                for (int i = 0; i < joinClanInfoList.Count; ++i)
                {
                    LoadGuildJoin(joinClanInfoList[i]);
                }
            }
        }

        /// <summary>
        /// The three loaders share the ItmeGuildUI prefab. They differ only in the init overload
        /// chosen by the third argument: false here, 1 for applications and true for invitations.
        /// </summary>
        private void LoadGuildJoin(JoinGuildInfo _joinGuildInfo)
        {
            GameObject obj = SYResourceManager.loadAssetResourcesGameObject("ui_guild", "ItmeGuildUI");
            joinGuild.scrollUI.AddDragItem(obj);
            ItmeGuildUI itmeGuildUI = obj.GetComponent<ItmeGuildUI>();
            itmeGuildUI.init(_joinGuildInfo, this.gameObject, false);
        }

        private void LoadGuildApplication(JoinGuildInfo _joinGuildInfo)
        {
            GameObject obj = SYResourceManager.loadAssetResourcesGameObject("ui_guild", "ItmeGuildUI");
            joinGuild.scrollUI.AddDragItem(obj);
            ItmeGuildUI itmeGuildUI = obj.GetComponent<ItmeGuildUI>();
            itmeGuildUI.init(_joinGuildInfo, this.gameObject, 1);
        }

        private void LoadGuildInvited(InvitedGuildInfo _invitedGuildInfo)
        {
            GameObject obj = SYResourceManager.loadAssetResourcesGameObject("ui_guild", "ItmeGuildUI");
            joinGuild.scrollUI.AddDragItem(obj);
            ItmeGuildUI itmeGuildUI = obj.GetComponent<ItmeGuildUI>();
            itmeGuildUI.init(_invitedGuildInfo, this.gameObject, true);
        }

        /// <summary>
        /// Removes the first invitation whose clanId matches, then stops.
        /// </summary>
        private void InvitedGuildRemove(string _clanId)
        {
            for (int i = 0; i < invitedClanInfoList.Count; ++i)
            {
                if (invitedClanInfoList[i].clanId.Equals(_clanId))
                {
                    invitedClanInfoList.Remove(invitedClanInfoList[i]);
                    return;
                }
            }
        }

        /// <summary>
        /// Removes the first listed guild whose clanId matches, then stops.
        /// </summary>
        private void JoinGuildRemove(string _clanId)
        {
            for (int i = 0; i < joinClanInfoList.Count; ++i)
            {
                if (joinClanInfoList[i].clanId.Equals(_clanId))
                {
                    joinClanInfoList.Remove(joinClanInfoList[i]);
                    return;
                }
            }
        }

        private void OnJoinClick()
        {
            // 검색으로 들어온 경우
        }

        /// <summary>
        /// Drops the guild with this id from joinClanInfoList and redraws the panel from the
        /// remaining list.
        /// </summary>
        private void OnJoinClanRequestClick(string _guildId)
        {
            JoinGuildRemove(_guildId);
            SetJoinGuildUI();
        }

        /// <summary>
        /// _result must be the joined guild's dictionary with clan_id. It is cached, then the full
        /// record is fetched, which opens the info tab.
        /// </summary>
        private void OnJoinClanAllowClick(Dictionary<string, object> _result)
        {
            SYGameDataManager.Instance.setClanInfo(SYDefine.convertObjectToDictionary(_result));
            RequestGuildInfo(SYDefine.convertObjectToString(_result, "clan_id"));
        }

        /// <summary>
        /// Drops the invitation locally and redraws the invitation rows.
        /// </summary>
        private void OnJoinClanDenyClick(string _clanId)
        {
            InvitedGuildRemove(_clanId);
            SetJoinGuildUI();
        }

        /// <summary>
        /// In the JoinGuild tab the current auto toggle and level type go to the server through
        /// RequestSearchGuild. The local passes below clear the panel first and leave the cached
        /// lists unchanged, so each new filter starts again from the full list.
        /// </summary>
        private void OnJoinSearchGuildClick()
        {
            if (guildType == eGuildType.JoinGuild)
                RequestSearchGuild(joinGuild.GetLevelType());
            else if (guildType == eGuildType.GuildInvited)
            {
                joinGuild.scrollUI.Clear();

                // 초대 인원 검색
                for (int i = 0; i < invitedClanInfoList.Count; ++i)
                {
                    // In the invited and application tabs, filtering runs locally over
                    // the tab's own list. Auto-accept must match exactly, and level type 1 or 2
                    // keeps guild levels 1-5 or 6-10. Only the JoinGuild tab asks the server
                    // again.
                    if (invitedClanInfoList[i].autoAccept == joinGuild.GetAuto())
                    {
                        if (joinGuild.GetLevelType() == 1)
                        {
                            if (invitedClanInfoList[i].level >= 1 && invitedClanInfoList[i].level <= 5)
                            {
                                LoadGuildInvited(invitedClanInfoList[i]);
                            }
                        }
                        else if (joinGuild.GetLevelType() == 2)
                        {
                            if (invitedClanInfoList[i].level >= 6 && invitedClanInfoList[i].level <= 10)
                            {
                                LoadGuildInvited(invitedClanInfoList[i]);
                            }
                        }
                        else
                        {
                            LoadGuildInvited(invitedClanInfoList[i]);
                        }
                    }
                }
            }
            else if (guildType == eGuildType.GuildApplication)
            {
                // Same local filter as the invitation branch, run over joinClanInfoList with
                // application rows.
                joinGuild.scrollUI.Clear();

                // 초대 인원 검색
                for (int i = 0; i < joinClanInfoList.Count; ++i)
                {
                    if (joinClanInfoList[i].autoAccept == joinGuild.GetAuto())
                    {
                        if (joinGuild.GetLevelType() == 1)
                        {
                            if (joinClanInfoList[i].level >= 1 && joinClanInfoList[i].level <= 5)
                            {
                                LoadGuildApplication(joinClanInfoList[i]);
                            }
                        }
                        else if (joinGuild.GetLevelType() == 2)
                        {
                            if (joinClanInfoList[i].level >= 6 && joinClanInfoList[i].level <= 10)
                            {
                                LoadGuildApplication(joinClanInfoList[i]);
                            }
                        }
                        else
                        {
                            LoadGuildApplication(joinClanInfoList[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty input is ignored. JoinGuild searches by name on the server. The other two tabs
        /// keep guilds whose name contains the text (case-sensitive) and ignore the auto and level
        /// filters.
        /// </summary>
        private void OnSearchCuildNameClick()
        {
            if (joinGuild.InputSearchName.value.Length == 0)
            {
                return;
            }

            if (guildType == eGuildType.JoinGuild)
            {
                RequestSearchGuild(joinGuild.InputSearchName.value);
            }
            else if (guildType == eGuildType.GuildInvited)
            {
                joinGuild.scrollUI.Clear();

                // 초대 인원 검색
                for (int i = 0; i < invitedClanInfoList.Count; ++i)
                {
                    if (invitedClanInfoList[i].name.Contains(joinGuild.InputSearchName.value))
                    {
                        LoadGuildInvited(invitedClanInfoList[i]);
                    }
                }
            }
            else if (guildType == eGuildType.GuildApplication)
            {
                joinGuild.scrollUI.Clear();

                // 신청 길드 검색
                for (int i = 0; i < joinClanInfoList.Count; ++i)
                {
                    if (joinClanInfoList[i].name.Contains(joinGuild.InputSearchName.value))
                    {
                        LoadGuildApplication(joinClanInfoList[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Flips the filter and its label; nothing is reloaded until a search button is pressed.
        /// </summary>
        private void OnJoinTypeAutoClick()
        {
            joinGuild.SetAuto(!joinGuild.GetAuto());
        }

        /// <summary>
        /// Only 0 to 2 change the label, but any index becomes the level type, and
        /// RequestSearchGuild sends no bounds for other values.
        /// </summary>
        private void OnJoinSort(int _type)
        {
            switch (_type)
            {
                case 0:
                    joinGuild.labelTypeLvel.text = Define.GetSYServerText(30113);
                    break;
                case 1:
                    joinGuild.labelTypeLvel.text = Define.GetSYServerText(30114);
                    break;
                case 2:
                    joinGuild.labelTypeLvel.text = Define.GetSYServerText(30115);
                    break;
                default:
                    break;
            }
            joinGuild.SetLevelType(_type);
        }

        /// <summary>
        /// Fixed three choices whose indices match the ranges in RequestSearchGuild.
        /// </summary>
        private void OnJoinTypeLvelClick()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("targetObject", this.gameObject);
            Dictionary<string, object> dicSort = new Dictionary<string, object>();
            dicSort.Add(Define.GetSYServerText(30113), 0);
            dicSort.Add(Define.GetSYServerText(30114), 1);
            dicSort.Add(Define.GetSYServerText(30115), 2);
            dic.Add("dicSort", dicSort);
            OnSortClick(dic);
        }
        #endregion

        #region 길드 메뉴
        /// <summary>
        /// Compares the cached user id with clanInfo.leaberId. The leader gets the leader button
        /// set, the guild name at x -183 and the current auto-join state. Other members get the
        /// member set with the name at x 0.
        /// </summary>
        public void SetGuildMeun()
        {
            guildMeun.labelGuildName.text = clanInfo.name;
            Dictionary<string, object> UserInfo = SYGameDataManager.Instance.getUserInfo();
            if (UserInfo["id"].ToString().Equals(clanInfo.leaberId))
            {
                SYSceneManager.Instance.SetPageTitle(30401);
                guildMeun.objLeader.SetActive(true);
                guildMeun.objMember.SetActive(false);
                guildMeun.tranGuildName.localPosition = new Vector3(-183, 130);
                SetAutoJoin(clanInfo.autoAccept);
            }
            else
            {
                SYSceneManager.Instance.SetPageTitle(30501);
                guildMeun.objLeader.SetActive(false);
                guildMeun.objMember.SetActive(true);
                guildMeun.tranGuildName.localPosition = new Vector3(0, 130);
            }
        }

        /// <summary>
        /// The button for the current state is disabled and the other one enabled, so only a change
        /// can be requested. The sprite names swap with the state: with auto on, the On sprite
        /// shows the on image; with auto off, the On sprite shows the off image.
        /// </summary>
        private void SetAutoJoin(bool _auto)
        {
            if (_auto)
            {
                guildMeun.buttonAutoJoinOn.enabled = false;
                guildMeun.buttonAutoJoinOff.enabled = true;

                guildMeun.spriteAutoJoinOn.spriteName = "guild_menu_button_autojoin_on";
                guildMeun.spriteAutoJoinOn.MakePixelPerfect();
                guildMeun.spriteAutoJoinOff.spriteName = "guild_menu_button_autojoin_off";
                guildMeun.spriteAutoJoinOff.MakePixelPerfect();
            }
            else
            {
                guildMeun.buttonAutoJoinOn.enabled = true;
                guildMeun.buttonAutoJoinOff.enabled = false;

                guildMeun.spriteAutoJoinOn.spriteName = "guild_menu_button_autojoin_off";
                guildMeun.spriteAutoJoinOn.MakePixelPerfect();
                guildMeun.spriteAutoJoinOff.spriteName = "guild_menu_button_autojoin_on";
                guildMeun.spriteAutoJoinOff.MakePixelPerfect();
            }
        }

        private void OnApprovedClick()
        {
            TabChange(eGuildType.GuildConfirm);
        }
        private void OnExpulsionClick()
        {
            TabChange(eGuildType.GuildMemberOut);
        }
        /// <summary>
        /// Yes runs RequestDismiss; the No button has no callback.
        /// </summary>
        private void OnDissolutionClick()
        {
            // 길드 해체창
            PopupCommon popup = PopupCommon.show();
            popup.setTitle(Define.GetSYServerText(31101));
            popup.setMessage(Define.GetSYServerText(31102));
            popup.addNoButton(Define.GetSYServerText(31103), null);
            popup.addYesButton(Define.GetSYServerText(31104), RequestDismiss);
        }

        /// <summary>
        /// With withdraw false, a completed handover returns to the info tab instead of leaving the
        /// guild.
        /// </summary>
        private void OnReaderClick()
        {
            // 길드위임
            withdraw = false;
            TabChange(eGuildType.GuildDelegate);
        }

        private void OnChangeClick()
        {
            // 길드이름 바꾸기
            RequestNameChange();
        }

        /// <summary>
        /// The local flag changes before the request. resultAuto reads it to build the cache
        /// update, choose the popup and set the buttons.
        /// </summary>
        private void OnAutoJoinOnClick()
        {
            // 자동가입 허용
            clanInfo.autoAccept = true;
            RequestAuto(clanInfo.autoAccept);
        }
        private void OnAutoJoinOffClick()
        {
            // 자동가입 불허용
            clanInfo.autoAccept = false;
            RequestAuto(clanInfo.autoAccept);
        }
        /// <summary>
        /// Opens the received invitations with the shared guild list panel.
        /// </summary>
        private void OnInvitedMenuClick()
        {
            TabChange(eGuildType.GuildInvited);
        }

        private void OnInviteClick()
        {
            TabChange(eGuildType.GuildInvite);
        }

        /// <summary>
        /// Three cases. A leader alone (memberCount 1) gets the dissolve popup. A leader with other
        /// members must first hand over leadership (withdraw true, then OnDelegatetClick
        /// withdraws). Any other member gets the withdraw confirmation.
        /// </summary>
        private void OnWithdrawalClick()
        {
            Dictionary<string, object> UserInfo = SYGameDataManager.Instance.getUserInfo();
            if (UserInfo["id"].ToString().Equals(clanInfo.leaberId))
            {
                // 길드장인 경우와 아닌 경우
                if (clanInfo.memberCount == 1)
                {
                    // 길드 해체창
                    PopupCommon popup = PopupCommon.show();
                    popup.setTitle(Define.GetSYServerText(31101));
                    popup.setMessage(Define.GetSYServerText(31102));
                    popup.addNoButton(Define.GetSYServerText(31103), null);
                    popup.addYesButton(Define.GetSYServerText(31104), RequestDismiss);
                }
                else
                {
                    withdraw = true;
                    TabChange(eGuildType.GuildDelegate);
                }
            }
            else
            {
                // 탈퇴창
                PopupCommon popup = PopupCommon.show();
                popup.setTitle(Define.GetSYServerText(31801));
                popup.setMessage(Define.GetSYServerText(31802));
                popup.addNoButton(Define.GetSYServerText(31803), null);
                popup.addYesButton(Define.GetSYServerText(31804), RequestWithdraw);
            }
        }

        /// <summary>
        /// The new name is entered in the same popup as creation, with funcName resultGuildName and
        /// creatGuild false.
        /// </summary>
        private void RequestNameChange()
        {
            WebObject web = new WebObject();
            web.WebEvent += resultGuildName;
            web.setParam("command", "clan_name_change");
            
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("gameobject", this.gameObject);
            dic.Add("funcName", "resultGuildName");
            dic.Add("command", "clan_name_change");
            dic.Add("creatGuild", false);
            SYPopupManager.Instance.pushPopup(Popup_Index.Guild_InputName, dic);
        }

        /// <summary>
        /// Popup callback. Both dismiss and withdraw replies go to resultDismiss, and withdraw is
        /// cleared once the request is sent.
        /// </summary>
        private void RequestDismiss(PopupCommon popup)
        {
            WebObject web = new WebObject();
            web.WebEvent += resultDismiss;
            web.setParam("command", "clan_dismiss");
            WebConnector.Instance.request(web);
            withdraw = false;
        }
        /// <summary>
        /// Adapter matching the popup callback signature; the popup argument is not used.
        /// </summary>
        private void RequestWithdraw(PopupCommon popup)
        {
            RequestWithdraw();
        }

        private void RequestWithdraw()
        {
            WebObject web = new WebObject();
            web.WebEvent += resultDismiss;
            web.setParam("command", "clan_withdraw");
            WebConnector.Instance.request(web);
        }

        /// <summary>
        /// Sends the wanted state as on_off "1" or "0"; the reply goes to resultAuto.
        /// </summary>
        private void RequestAuto(bool _auto)
        {
            WebObject web = new WebObject();
            web.WebEvent += resultAuto;
            web.setParam("command", "clan_auto_accept_set");
            web.setParam("on_off", _auto ? "1" : "0");
            WebConnector.Instance.request(web);
        }

        /// <summary>
        /// On success it passes setClanInfo a dictionary holding only auto_accept (1 or 0), shows
        /// the popup for the new state and refreshes the two buttons. Failures go to ServerState.
        /// </summary>
        private void resultAuto(Dictionary<string, object> result)
        {
            int state = SYDefine.convertObjectToInt(result["state"]);
            if (state == (int)SYDefine.ServerState.success)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("auto_accept", clanInfo.autoAccept ? 1 : 0);
                SYGameDataManager.Instance.setClanInfo(dic);

                if (!clanInfo.autoAccept)
                {
                    PopupCommon popup = PopupCommon.show();
                    popup.setTitle(Define.GetSYServerText(31126));
                    popup.setMessage(Define.GetSYServerText(31127));
                    popup.addDoneButton(Define.GetSYServerText(31105), null);
                }
                else
                {
                    PopupCommon popup = PopupCommon.show();
                    popup.setTitle(Define.GetSYServerText(31124));
                    popup.setMessage(Define.GetSYServerText(31125));
                    popup.addDoneButton(Define.GetSYServerText(31105), null);
                }

                SetAutoJoin(clanInfo.autoAccept);
            }
            else
                ServerState(state);
        }

        /// <summary>
        /// Handles both dismiss and withdraw replies. On success the cached clan data is set to
        /// null, clanInfo is released and nulled, and the Join tab opens.
        /// </summary>
        private void resultDismiss(Dictionary<string, object> result)
        {
            int state = SYDefine.convertObjectToInt(result["state"]);

            if (state == (int)SYDefine.ServerState.success)
            {
                string command = result["command"].ToString();

                SYGameDataManager.Instance.setClanInfo(null);

                ClanInfoRemove();

                TabChange(eGuildType.Join);
            }
            else
                ServerState(state);
        }

        /// <summary>
        /// Reuses SetClanInfo, so the member list and leader fields stay as they are, and the menu
        /// label shows the new name. Failure states are not shown here.
        /// </summary>
        private void resultGuildName(Dictionary<string, object> result)
        {
            int state = SYDefine.convertObjectToInt(result["state"]);
            if (state == (int)SYDefine.ServerState.success)
            {
                clanInfo.SetClanInfo(SYDefine.convertObjectToDictionary(result["info"]));
                this.guildMeun.labelGuildName.text = clanInfo.name;
            }
        }

        #endregion

        #region 길드 탈퇴, 위임

        /// <summary>
        /// Resets the label but not the stored band. The mode flag passed on is true for expulsion
        /// and false for delegation.
        /// </summary>
        private void SetGuildOutDelegateUI()
        {
            guildOutDelegate.labellv.text = Define.GetSYServerText(30113);
            SetMemberList(guildType == eGuildType.GuildMemberOut ? true : false);
        }

        /// <summary>
        /// Lists every member except the player, compared by id with SYMainManager.Instance.userid.
        /// labelMember counts the whole list, the player included, over the maximum.
        /// </summary>
        private void SetMemberList(bool _out)
        {
            guildOutDelegate.scrollUI.Clear();
            guildOutDelegate.labelMember.text = clanInfo.memberInfoList.Count + "/" + clanInfo.memberCountMax;
            for (int i = 0; i < clanInfo.memberInfoList.Count; ++i)
            {
                if (!clanInfo.memberInfoList[i].memberId.Equals(SYMainManager.Instance.userid))
                {
                    GameObject member = SYResourceManager.loadAssetResourcesGameObject("ui_guild", "ItmeOut_DelegateUI");
                    guildOutDelegate.scrollUI.AddDragItem(member);
                    ItmeOut_DelegateUI memberUI = member.GetComponent<ItmeOut_DelegateUI>();
                    memberUI.init(clanInfo.memberInfoList[i], this.gameObject, _out);
                }
            }
        }

        /// <summary>
        /// Same list as the overload above, limited to names containing _name (case-sensitive).
        /// </summary>
        private void SetMemberList(bool _out, string _name)
        {
            guildOutDelegate.scrollUI.Clear();
            guildOutDelegate.labelMember.text = clanInfo.memberInfoList.Count + "/" + clanInfo.memberCountMax;

            for (int i = 0; i < clanInfo.memberInfoList.Count; ++i)
            {
                if (!clanInfo.memberInfoList[i].memberId.Equals(SYMainManager.Instance.userid) &&
                    clanInfo.memberInfoList[i].memberName.Contains(_name))
                {
                    GameObject member = SYResourceManager.loadAssetResourcesGameObject("ui_guild", "ItmeOut_DelegateUI");
                    guildOutDelegate.scrollUI.AddDragItem(member);
                    ItmeOut_DelegateUI memberUI = member.GetComponent<ItmeOut_DelegateUI>();
                    memberUI.init(clanInfo.memberInfoList[i], this.gameObject, _out);
                }
            }
        }

        /// <summary>
        /// Same list, limited to character levels from _levelMin to _levelMax inclusive.
        /// </summary>
        private void SetMemberList(bool _out, int _levelMin, int _levelMax)
        {
            guildOutDelegate.scrollUI.Clear();
            guildOutDelegate.labelMember.text = clanInfo.memberInfoList.Count + "/" + clanInfo.memberCountMax;
            for (int i = 0; i < clanInfo.memberInfoList.Count; ++i)
            {
                if (!clanInfo.memberInfoList[i].memberId.Equals(SYMainManager.Instance.userid) &&
                     clanInfo.memberInfoList[i].charaInfo.level >= _levelMin && clanInfo.memberInfoList[i].charaInfo.level <= _levelMax)
                {
                    GameObject member = SYResourceManager.loadAssetResourcesGameObject("ui_guild", "ItmeOut_DelegateUI");
                    guildOutDelegate.scrollUI.AddDragItem(member);
                    ItmeOut_DelegateUI memberUI = member.GetComponent<ItmeOut_DelegateUI>();
                    memberUI.init(clanInfo.memberInfoList[i], this.gameObject, _out);
                }
            }
        }

        /// <summary>
        /// Removes the member from the local list only and redraws the unfiltered expulsion list.
        /// </summary>
        private void OnOutClick(string _id)
        {
            clanInfo.MemberRemove(_id);
            SetMemberList(true);
            guildOutDelegate.labelMember.text = clanInfo.memberInfoList.Count + "/" + clanInfo.memberCountMax;
        }
        /// <summary>
        /// Swaps grades locally and passes setClanInfo the new leader's name and id. It then
        /// returns to the info tab, or, when withdraw is set, sends clan_withdraw, whose reply in
        /// resultDismiss opens Join.
        /// </summary>
        private void OnDelegatetClick(string _id)
        {
            clanInfo.ChangeLeaber(_id);
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("leader_nickname", clanInfo.leaderName);
            dic.Add("leader", clanInfo.leaberId);
            SYGameDataManager.Instance.setClanInfo(dic);

            if (!withdraw)
                TabChange(eGuildType.GuildInfo);
            else
                RequestWithdraw();
        }

        /// <summary>
        /// Same label and band arithmetic as the other sort handlers, for the expel/delegate panel.
        /// </summary>
        private void OnOutDelegateSort(int _type)
        {
            if (_type == 0)
            {
                guildOutDelegate.labellv.text = Define.GetSYServerText(30113);
            }
            else
            {
                int min = ((_type - 1) * charaLevelSort) + 1;
                int max = (_type * charaLevelSort) >= charaMaxLevel ? charaMaxLevel : (_type * charaLevelSort);
                guildOutDelegate.labellv.text = Define.GetSYServerText(30734, min.ToString(), max.ToString());
            }

            guildOutDelegate.SetSortType(_type);
        }

        /// <summary>
        /// Builds the same band choices as the confirm and invite tabs.
        /// </summary>
        private void OnOutDelegateTypeLevelClick()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("targetObject", this.gameObject);

            Dictionary<string, object> dicSort = new Dictionary<string, object>();
            dicSort.Add(Define.GetSYServerText(30113), 0);

            int band = 1;
            int firstMinLevel = 1;

            while (true)
            {
                int levelMax = band * charaLevelSort;
                if (levelMax >= charaMaxLevel)
                {
                    dicSort.Add(Define.GetSYServerText(30734,
                                        firstMinLevel.ToString(), charaMaxLevel.ToString()), band);
                    break;
                }

                dicSort.Add(Define.GetSYServerText(30734,
                                        firstMinLevel.ToString(), levelMax.ToString()), band);

                band++;
                firstMinLevel = levelMax + 1;
            }

            dic.Add("dicSort", dicSort);
            OnSortClick(dic);
        }

        /// <summary>
        /// Filters the cached members locally with the chosen band and keeps the current expel or
        /// delegate mode.
        /// </summary>
        private void OnOutDelegateSearchLevelClick()
        {
            if (guildOutDelegate.GetSortType() == 0)
            {
                SetMemberList(guildType == eGuildType.GuildMemberOut ? true : false, 1, charaMaxLevel);
            }
            else
            {
                int levelMin = ((guildOutDelegate.GetSortType() - 1) * charaLevelSort) + 1;
                int levelMax = (guildOutDelegate.GetSortType() * charaLevelSort) >= charaMaxLevel ? charaMaxLevel : (guildOutDelegate.GetSortType() * charaLevelSort);
                SetMemberList(guildType == eGuildType.GuildMemberOut ? true : false, levelMin, levelMax);
            }
        }

        /// <summary>
        /// An empty name is ignored; otherwise the list is filtered locally in the current mode.
        /// </summary>
        private void OnOutDelegateNameSearchClick()
        {
            if (guildOutDelegate.inputName.value.Length == 0)
            {
                return;
            }
            SetMemberList(guildType == eGuildType.GuildMemberOut ? true : false, guildOutDelegate.inputName.value);
        }

        #endregion
}
