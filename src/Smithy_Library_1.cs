/*
 * Shows an equipment catalog in five tabs through a ScrollableAreaUIInfo that builds rows from
 * data. SetLibrary sorts "equipments_list" into per-type lists. QuestUpdate prepares the scroll
 * area and then uses the cached "catalog_info" or requests it, and both paths end in SetInfoList,
 * which merges entries and opens the Weapon tab. TabChange splits the chosen list into rows of up
 * to five LibraryUIInfo and hands them to the area. On a reward, OnLibrayReward swaps the new info
 * into its type list and UpdateScrollItem redraws that one row. initItemList must run before
 * SetInfoList so lookups find their items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Smithy_Library_1 : MonoBehaviour {
	public enum eEquipUIType{
		None = 0,
		Weapon = 1,
		Shield = 2,
		Casque = 3,
		Armor = 4,
		Accessories = 5,
	}
	/// <summary>
	/// Number of entries per row, used both for the row split and for mapping a list index to its
	/// row.
	/// </summary>
	public const int scrollCountWidth = 5;
	
	private eEquipUIType equipUIType = eEquipUIType.None;
	public ScrollableAreaUIInfo scrollUI;
	private List<LibraryUIInfo> libraryInfoList = new List<LibraryUIInfo>();
	private List<LibraryUIInfo> weaponInfoList = new List<LibraryUIInfo>();
	private List<LibraryUIInfo> shieldInfoList = new List<LibraryUIInfo>();
	private List<LibraryUIInfo> casqueInfoList = new List<LibraryUIInfo>();
	private List<LibraryUIInfo> armorInfoList = new List<LibraryUIInfo>();
	private List<LibraryUIInfo> accessoriesInfoList = new List<LibraryUIInfo>();
	
	public TabButton buttonWeapon;
	public TabButton buttonShield;
	public TabButton buttonCasque;
	public TabButton buttonArmor;
	public TabButton buttonAccessories;
	
	public void init()
	{
		buttonWeapon.SetIconName( "tabicon_W_off" , "tabicon_W_on");
		buttonShield.SetIconName( "tabicon_S_off" , "tabicon_S_on");
		buttonCasque.SetIconName( "tabicon_H_off" , "tabicon_H_on");
		buttonArmor.SetIconName( "tabicon_A_off" , "tabicon_A_on");
		buttonAccessories.SetIconName( "tabicon_J_off" , "tabicon_J_on");
	}
	
	/// <summary>
	/// Each call clears the lists first, so repeated SetLibrary calls do not duplicate entries. Any
	/// type string other than ACCESSORY, ARMOR, HELMET or SHIELD goes to weapons.
	/// </summary>
	private void initItemList()
	{
		ArrayList _list = (ArrayList)SYGameInfoManager.Instance.getData("equipments_list");
		accessoriesInfoList.Clear();
		armorInfoList.Clear();
		casqueInfoList.Clear();
		shieldInfoList.Clear();
		weaponInfoList.Clear();
		foreach (object obj in _list)
		{
			Dictionary<string , object> info =(Dictionary<string , object>)obj;
			string type = SYDefine.convertObjectToString(info , "type");
			if(type.Equals("ACCESSORY"))
				accessoriesInfoList.Add(new LibraryUIInfo(info));
			else if(type.Equals("ARMOR"))
				armorInfoList.Add(new LibraryUIInfo(info));
			else if(type.Equals("HELMET"))
				casqueInfoList.Add(new LibraryUIInfo(info));
			else if(type.Equals("SHIELD"))
				shieldInfoList.Add(new LibraryUIInfo(info));
			else
				weaponInfoList.Add(new LibraryUIInfo(info));
		}
	}

	public void SetLibrary()
	{
		initItemList();		
		QuestUpdate();
	}
	
	public void QuestUpdate()
	{
		// The area receives its row prefab's bundle and name on every QuestUpdate, before any rows
		// are set.
		scrollUI.init("ui_smithy" , "ItemLibrayEquipSlotList");
		object data = JHUIDataManager.Instance.GetData("catalog_info");
		ArrayList array = SYDefine.convertObjectToArray(data);
		// A request is sent when WebConnector.Instance.IsSendPacket is true or the cached array is
		// empty; otherwise the cached array is used.
		if(WebConnector.Instance.IsSendPacket || array.Count == 0 )
			Request();
		else
		SetInfoList(array);
	}
	
	void Request()
	{
		WebObject web = new WebObject();
		
		web.WebEvent += Result;
		web.setParam ("command" , "catalog_info");
		WebConnector.Instance.request (web);
	}
	
	void Result(Dictionary<string, object> _result)
	{
		// Only state 1 is handled: its "info" is cached under the reply's command name and then
		// applied. Other states change nothing.
		int result = int.Parse((string)_result["state"]);
		
		if(result == 1)
		{
			string command = _result["command"].ToString();
			JHUIDataManager.Instance.SetUIData(command , _result["info"]);
			ArrayList array = (ArrayList)_result["info"];
			SetInfoList(array);
		}
	}
	
	void SetInfoList(ArrayList _array)
	{
		// After merging, the view resets to the Weapon tab on every refresh.
		foreach(Dictionary<string , object> result in _array)
		{
			
			string id = result["item_id"].ToString();
			LibraryUIInfo info = GetLibraryUIInfo(id);
			info.SetLibraryInfo(result);
		}
		TabChange(eEquipUIType.Weapon);
	}
	
	/// <summary>
	/// Searches accessories, armor, casque, shield and then weapons, and returns the first itemId
	/// match or null.
	/// </summary>
	LibraryUIInfo GetLibraryUIInfo(string _id)
	{
		for(int i=0 ; i<accessoriesInfoList.Count ; i++ )
		{
			if(_id.Equals(accessoriesInfoList[i].itemId))
				return accessoriesInfoList[i];
		}
		for(int i=0 ; i<armorInfoList.Count ; i++ )
		{
			if(_id.Equals(armorInfoList[i].itemId))
				return armorInfoList[i];
		}
		for(int i=0 ; i<casqueInfoList.Count ; i++ )
		{
			if(_id.Equals(casqueInfoList[i].itemId))
				return casqueInfoList[i];
		}
		for(int i=0 ; i<shieldInfoList.Count ; i++ )
		{
			if(_id.Equals(shieldInfoList[i].itemId))
				return shieldInfoList[i];
		}
		for(int i=0 ; i<weaponInfoList.Count ; i++ )
		{
			if(_id.Equals(weaponInfoList[i].itemId))
				return weaponInfoList[i];
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Stores the type and then marks the tab and fills the rows; None matches no case, so only the
	/// field changes.
	/// </summary>
	void TabChange(eEquipUIType _equipUIType)
	{
		equipUIType = _equipUIType;
		switch(equipUIType)
		{
		case eEquipUIType.Weapon :
			SetButtonDisable(true , false,false,false,false);
			SetScrollUI(weaponInfoList);
			break;
		case eEquipUIType.Shield :
			SetButtonDisable(false , true , false,false,false);
			SetScrollUI(shieldInfoList);
			break;
		case eEquipUIType.Casque :
			SetButtonDisable(false , false,true,false,false);
			SetScrollUI(casqueInfoList);
			break;
		case eEquipUIType.Armor :
			SetButtonDisable(false , false,false,true,false);
			SetScrollUI(armorInfoList);
			break;
		case eEquipUIType.Accessories :
			SetButtonDisable(false , false,false,false,true);
			SetScrollUI(accessoriesInfoList);
			break;
		}
	}
	
	void SetScrollUI(List<LibraryUIInfo> _equipInfoList)
	{
		// Rounds up: 7 entries give rows [0..4] and [5, 6], and the last row simply holds fewer
		// items. Each row goes to ResetScrollInfo as an ArrayList, along with this component's
		// gameObject.
		int scrollCount = _equipInfoList.Count/scrollCountWidth;
		scrollCount = ((_equipInfoList.Count%scrollCountWidth) != 0) ?scrollCount+1 : scrollCount;
		List<object> objList = new List<object>();
		for(int i=0 ; i < scrollCount; i++)
		{
			ArrayList array = new ArrayList();
			for(int j=0 ; j<scrollCountWidth ; j++)
			{
				int index = i*scrollCountWidth + j;
				if(_equipInfoList.Count > index)
					array.Add(_equipInfoList[index]);
			}
			objList.Add(array);				
		}
		scrollUI.ResetScrollInfo(objList , gameObject);
	}
	
	void UpdateScrollItem(List<LibraryUIInfo> _infoList , int _index)
	{
		// _index is a position in _infoList, not a row: index 7 maps to row 1, which is rebuilt
		// from entries 5 to 9, as many as exist.
		int index = _index/scrollCountWidth;
		ArrayList _list = new ArrayList();
		for(int j=0 ; j<scrollCountWidth ; j++)
		{
			int _listIndex = index*scrollCountWidth + j;
			if(_infoList.Count > _listIndex)
				_list.Add(_infoList[_listIndex]);
		}
		scrollUI.UpdateInfoList(index , _list );
		// Marks the entry as rewarded in the cached catalog too, so a later QuestUpdate from cache
		// shows it as claimed. The reward reply itself has emptied the cache (every reply but
		// "alert" does, WebConnector.checkResult), and then the next QuestUpdate asks the server.
		object data = JHUIDataManager.Instance.GetData("catalog_info");
		ArrayList array = SYDefine.convertObjectToArray(data);
		// Returning here skips only the cache marking; the row has already been redrawn.
		if(array == null)
			return;
		foreach(Dictionary<string , object >dic in array)
		{
			string id = SYDefine.convertObjectToString(dic , "item_id");
			// The loop does not stop at the first hit, so every cached entry with this item_id is
			// marked.
			if(id.Equals(_infoList[_index].itemId))
			dic["reward"] = 1;
		}
	}

	/// <summary>
	/// Searches weapons, shields, casque, armor and then accessories, swaps the passed object into
	/// the first list slot with the same itemId, and redraws that row. If no item matches, nothing
	/// happens.
	/// </summary>
	void OnLibrayReward(LibraryUIInfo _info)
	{
		for(int i=0 ; i<weaponInfoList.Count ; i++ )
		{
			if(weaponInfoList[i].itemId.Equals(_info.itemId))
			{
				weaponInfoList[i] = _info;
				UpdateScrollItem( weaponInfoList , i );
				return;
			}
		}
		for(int i=0 ; i<shieldInfoList.Count ; i++ )
		{
			if(shieldInfoList[i].itemId.Equals(_info.itemId))
			{
				shieldInfoList[i] = _info;
				UpdateScrollItem( shieldInfoList , i );
				return ;
			}
		}
		for(int i=0 ; i<casqueInfoList.Count ; i++ )
		{
			if(casqueInfoList[i].itemId.Equals(_info.itemId))
			{
				casqueInfoList[i] = _info;
				UpdateScrollItem( casqueInfoList , i );
				return;
			}
		}
		for(int i=0 ; i<armorInfoList.Count ; i++ )
		{
			if(armorInfoList[i].itemId.Equals(_info.itemId))
			{
				armorInfoList[i] = _info;
				UpdateScrollItem( armorInfoList , i );
				return;
			}
		}
		for(int i=0 ; i<accessoriesInfoList.Count ; i++ )
		{
			if(accessoriesInfoList[i].itemId.Equals(_info.itemId))
			{
				accessoriesInfoList[i] = _info;
				UpdateScrollItem( accessoriesInfoList , i );
				return;
			}
		}
	}

	void SetButtonDisable(bool _weapon , bool _shield , bool _casque , bool _armor , bool _accessories)
	{
		buttonWeapon.SetDisable(_weapon);
		buttonShield.SetDisable(_shield);
		buttonCasque.SetDisable(_casque);
		buttonArmor.SetDisable(_armor);
		buttonAccessories.SetDisable(_accessories);
	}
	
	
	
	/// <summary>
	/// Each tab handler switches tabs only when its TabButton's OnButton returns true for the given
	/// state.
	/// </summary>
	public void OnWeaponClick( UIButtonImage.eButtonState _state )
	{
		if( buttonWeapon.OnButton( _state ) == true )
		{
			TabChange(eEquipUIType.Weapon);
		}
	}
	private void OnShieldClick( UIButtonImage.eButtonState _state )
	{
		if( buttonShield.OnButton( _state ) == true )
		{
			TabChange(eEquipUIType.Shield);
		}
	}
	public void OnCasqueClick( UIButtonImage.eButtonState _state )
	{
		if(buttonCasque.OnButton( _state ) == true )
		{
			TabChange(eEquipUIType.Casque);
		}
	}
	public void OnArmorClick( UIButtonImage.eButtonState _state )
	{
		if( buttonArmor.OnButton( _state ) == true )
		{
			TabChange(eEquipUIType.Armor);
		}
	}
	public void OnAccessoriesClick( UIButtonImage.eButtonState _state )
	{
		if( buttonAccessories.OnButton( _state ) == true )
		{
			TabChange(eEquipUIType.Accessories);
		}
	}
}
