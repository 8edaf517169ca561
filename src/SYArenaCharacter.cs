/*
 * Holds one arena participant's state, filled from a SmartFox User's variables. The constructor
 * takes the name, team and self flag and seeds SP and MP from SYCharacterDefault.
 * setCharacterDefaultInfo or setCharacter later copy nickname, job, character ID and level, and
 * setCharacter also overwrites HP, SP and MP with the server values. makeCharacterInfo looks the
 * user up again through UserData and packs identity, stats and equipment into string-valued
 * dictionaries for a SYCharacterInfo. Name is the key used to find that network user.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

using CodeStage.AntiCheat.Detectors;


/// <summary>
/// 아레나 캐릭터 Info 클레스.
/// </summary>
public class SYArenaCharacter
{
	// 아레나 캐릭터용 추가 정보 입니다.
	private SYCharacterScript	m_CharacterScript = null;											// 캐릭터 스크립트 
	private string m_Name										= null;								// 캐릭터 명
	private string m_Nickname									= null;								// 캐릭터 닉네임
	private string m_Job										= null;								// 캐릭터 직업
	private string m_CharacterID								= null;								// 캐릭터 ID

	private int m_Level											= 0;								// 캐릭터 레벨
	private int m_Team											= 0;								// 팀 정보
	private bool m_IsItMe										= false;							// 본인인지 체크

	/// <summary>
	/// Stays 0 until setCharacter copies hp from the user; the constructor does not seed it.
	/// </summary>
	private int m_HP												= 0;								// 체력
	private int m_MaxHP											= 0;							// 체력
	
	private int m_SP												= 0;								// spell power
	private int m_MaxSP											= 0;								// spell power max
	
	private int m_MP												= 0;								// mp		(normal attack power) == max hit
	private int m_MaxMP											= 0;								// max mp	(normal attack power)

	private Dictionary<string,object> m_equip_weapon			= new Dictionary<string, object>();
	private Dictionary<string,object> m_equip_shield			= new Dictionary<string, object>();
	private Dictionary<string,object> m_equip_helmet			= new Dictionary<string, object>();
	private Dictionary<string,object> m_equip_armor			= new Dictionary<string, object>();
	private Dictionary<string,object> m_equip_accessory		= new Dictionary<string, object>();

	/// <summary>
	/// Set once by the constructor and exposed read-only through Index.
	/// </summary>
	private int m_Index;

	/// <summary>
	/// Expects a team variable on the user and reads it as an int. SP starts at 100 of 300 and MP
	/// at 0 of 20, taken from SYCharacterDefault.
	/// </summary>
	public SYArenaCharacter( int index , User user )
	{
		m_Index = index;

		m_IsItMe = user.IsItMe;
		m_Name = user.Name;
		m_Team = user.GetVariable( "team" ).GetIntValue();
		

		// sp
		SP = SYCharacterDefault.StartSP;
		MaxSP = SYCharacterDefault.StartMaxSP;

		MP = SYCharacterDefault.StartMP;
		MaxMP = SYCharacterDefault.StartMaxMP;
	}
	//==================================================================
	// 외부에서 받아오기만 하는 것들.
	//==================================================================
	// 캐릭터
	public SYCharacterScript CharacterScript{
		get{
			return m_CharacterScript;
		}set{
			m_CharacterScript = value;
		}
	}
	// 이름
	public string Name{
		get{
			return m_Name;
		}
	}

	// 닉네임
	public string Nickname{
		get{
			return m_Nickname;
		}
	}
	// 직업
	public string Job{
		get{
			return m_Job;
		}
	}
	// 캐릭터 ID
	public string CharacterID{
		get{
			return m_CharacterID;
		}
	}
	// 레벨
	public int Level{
		get{
			return m_Level;
		}
	}
	// 소켓 정보
	public User UserData{
		get{
			// Looked up by name on every access rather than stored, so it reflects the user list
			// at that moment.
			return SYSmartFoxManager.Instance.SFS.UserManager.GetUserByName( m_Name );
		}
	}
	// 팀
	public int Team{
		get{
			return m_Team;
		}
	}
	// 본인인가
	public bool IsItMe{
		get{
			return m_IsItMe;
		}
	}
	// 체력
	public int HP{
		get{
			return m_HP;
		}set{
			m_HP = value;
		}
	}
	// 최대체력
	public int MaxHP{
		get{
			return m_MaxHP;
		}set{
			m_MaxHP = value;
		}
	}

	// sp
	public int SP{
		get{
			return m_SP;
		}set{
			m_SP = value;
		}
	}
	// 최대sp
	public int MaxSP{
		get{
			return m_MaxSP;
		}set{
			m_MaxSP = value;
		}
	}

	// mp
	public int MP{
		get{
			return m_MP;
		}set{
			m_MP = value;
		}
	}
	// 최대mp(hit power)
	public int MaxMP{
		get{
			return m_MaxMP;
		}set{
			m_MaxMP = value;
		}
	}





	// 아이템: 무기
	public Dictionary<string,object> EquipWeapon{
		get{
			return m_equip_weapon;
		}
	}
	// 아이템: 방패
	public Dictionary<string,object> EquipShield{
		get{
			return m_equip_shield;
		}
	}
	// 아이템: 머리
	public Dictionary<string,object> EquipHelmet{
		get{
			return m_equip_helmet;
		}
	}
	// 아이템: 몸
	public Dictionary<string,object> EquipArmor{
		get{
			return m_equip_armor;
		}
	}
	// 아이템: 귀, 장신구
	public Dictionary<string,object> EquipAccessory{
		get{
			return m_equip_accessory;
		}
	}

	// 캐릭터 배열
	public int Index{
		get{
			return m_Index;
		}
	}
	//==================================================================
	// 외부에서 직접 설정해ㅜ는 것들.
	//==================================================================
	// 닉, job, level의 default
	public void setCharacterDefaultInfo( User user )
	{
		// Copies only identity fields; HP, SP and MP keep whatever values they already had.
		m_Nickname = user.GetVariable( "nickname" ).GetStringValue( );
		m_Job = user.GetVariable( "job" ).GetStringValue( );
		m_CharacterID = user.GetVariable( "characterid" ).GetStringValue( );
		m_Level = user.GetVariable( "level" ).GetIntValue( );
	}

	// 캐릭터 세팅
	public void setCharacter( User user )
	{
		m_Nickname = user.GetVariable( "nickname" ).GetStringValue( );
		m_Job = user.GetVariable( "job" ).GetStringValue( );
		m_CharacterID = user.GetVariable( "characterid" ).GetStringValue( );
		m_Level = user.GetVariable( "level" ).GetIntValue( );
		
		// Overwrites the constructor's SP and MP seeds and sets HP for the first time.
		HP = user.GetVariable( "hp" ).GetIntValue();
		MaxHP = user.GetVariable( "hp_max" ).GetIntValue();
		
		SP = user.GetVariable( "sp" ).GetIntValue();
		MaxSP = user.GetVariable( "sp_max" ).GetIntValue();
		
		MP = user.GetVariable( "mp" ).GetIntValue();
		MaxMP = user.GetVariable( "mp_max" ).GetIntValue();
	}

	/// <summary>
	/// 배틀 시작 했을 때 보낼 캐릭터 정보 생성.
	/// </summary>
	public SYCharacterInfo makeCharacterInfo()
	{
		// The live user is needed because stats and equipment are read from its variables, not
		// from this object's fields.
		User user = UserData;
		
		//=======================================
		// 캐릭터 정보: character_id, job, level
		//=======================================
		Dictionary<string,object> logic_Character 	= new Dictionary<string, object>();
		logic_Character["character_id"] 				= CharacterID;
		logic_Character["job"] 						= Job;
		// Every value is sent as a string, so level and the stats are converted with ToString.
		logic_Character["level"] 						= Level.ToString();
		
		//=======================================
		// 스텟
		//=======================================
		SFSObject sfsStat = (SFSObject) user.GetVariable( "stat" ).GetSFSObjectValue();
		
		// The stat object must hold int entries for hp, str, vit, int, mnd, dex and spd, and each
		// is copied as a string.
		Dictionary<string, object> dicStat = new Dictionary<string, object>();
		dicStat.Add("hp" , sfsStat.GetInt("hp").ToString() );
		dicStat.Add("str" , sfsStat.GetInt("str").ToString());
		dicStat.Add("vit" , sfsStat.GetInt("vit").ToString());
		dicStat.Add("int" , sfsStat.GetInt("int").ToString());
		dicStat.Add("mnd" , sfsStat.GetInt("mnd").ToString());
		dicStat.Add("dex" , sfsStat.GetInt("dex").ToString());
		dicStat.Add("spd" , sfsStat.GetInt("spd").ToString());
		logic_Character["stat"] = dicStat;
		
		
		//=======================================
		// 아이템: 무기, 방패, 머리, 몸, 귀(장식)
		//=======================================
		List<string> itemStringList = new List<string>{
			"weapon","shield","helmet"
			,"armor","accessory"
		};
		
		// Holds one dictionary per slot variable present on the user; slots without a variable are
		// left out.
		ArrayList equipment_item 	= new ArrayList();
		
		for( int i = 0 ; i < itemStringList.Count ; i ++ )
		{
			string itemPos = itemStringList[i];
			
			if( user.ContainsVariable( itemPos ) == true )
			{
				Dictionary<string,object> item 	= new Dictionary<string, object>();
				
				SFSObject equip_weapon = (SFSObject) user.GetVariable( itemPos ).GetSFSObjectValue();
				
				// idx is the slot's 1-based position in itemStringList: weapon 1, shield 2, helmet
				// 3, armor 4, accessory 5.
				item["idx"] 						= (i+1).ToString();
				item["item_id"] 					= equip_weapon.GetUtfString( "item_id" );
				// grade, level and skill_level are read as bytes and sent as decimal strings.
				item["grade"] 						= equip_weapon.GetByte( "grade" ).ToString();
				item["level"] 						= equip_weapon.GetByte( "level" ).ToString();
				item["skill_level"] 				= equip_weapon.GetByte( "skill_level" ).ToString();
				
				equipment_item.Add( item );
			}
		}
		
		//=======================================
		// 아이템: 장착여부
		//=======================================
		Dictionary<string,object> logic_Equip 	= new Dictionary<string, object>();
		
		logic_Equip["character_id"] = CharacterID;
		
		// Maps every slot name to its idx whether or not that slot was found above, so a character
		// without a shield variable still sends shield as 2.
		for( int i = 0 ; i < itemStringList.Count ; i ++ )
		{
			logic_Equip[ itemStringList[i] ] = (i+1).ToString();
		}
		
		return new SYCharacterInfo(
			logic_Character
			,new SYEquipmentInfo( equipment_item , logic_Equip )
			);
	}
}
