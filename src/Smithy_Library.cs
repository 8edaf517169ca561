/*
 * Shows an equipment catalog split into five tabs. SetLibrary clears the scroll, sorts
 * "equipments_list" game data into per-type lists, and then calls QuestUpdate. QuestUpdate uses
 * the cached "catalog_info" array or fetches it from the server, and both paths end in
 * SetInfoList. SetInfoList merges each catalog entry into the matching list item and opens the
 * Weapon tab. TabChange marks the chosen tab and fills scrollUI with five-slot row prefabs.
 * initItemList must run before SetInfoList, because the lookup only finds items already in the
 * lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Smithy_Library : MonoBehaviour {
	public enum eEquipUIType{
		None = 0,
		Weapon = 1,
		Shield = 2,
		Casque = 3,
		Armor = 4,
		Accessories = 5,
	}
	/// <summary>
	/// Number of entries per scroll row, used to work out how many rows a tab needs.
	/// </summary>
	public const int scrollCountWidth = 5;
	
	private eEquipUIType equipUIType = eEquipUIType.None;
	public ScrollUI scrollUI;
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
	/// type string other than ACCESSORY, ARMOR, HELMET or SHIELD lands in the weapon list.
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
		scrollUI.Clear();
		initItemList();
		QuestUpdate();
	}

	public void QuestUpdate()
	{
		
		object data = JHUIDataManager.Instance.GetData("catalog_info");
		ArrayList array = SYDefine.convertObjectToArray(data);
		// A request is sent when WebConnector.Instance.IsSendPacket is true or the cached array is
		// empty; otherwise the cached array is used directly.
		if(WebConnector.Instance.IsSendPacket || array.Count == 0)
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
		// Only state 1 is handled. Its "info" is cached under the reply's command name, so the
		// next QuestUpdate can skip the request; any other state leaves the screen untouched.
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
		// Each element is cast to Dictionary<string, object> by the foreach. Afterwards the view
		// resets to the Weapon tab on every refresh, whichever tab was open.
		foreach(Dictionary<string , object> result in _array)
		{
			
			string id = result["item_id"].ToString();
			LibraryUIInfo info = GetLibraryUIInfo(id);
			info.SetLibraryInfo(result);
		}
		TabChange(eEquipUIType.Weapon);
	}
	
	/// <summary>
	/// Searches accessories, armor, casque, shield and then weapons, returns the first item whose
	/// itemId equals the id, and returns null when none matches.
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
	/// The chosen type is stored first; None has no case, so for it only the field changes.
	/// </summary>
	void TabChange(eEquipUIType _equipUIType)
	{
		equipUIType = _equipUIType;
		switch(equipUIType)
		{
		case eEquipUIType.Weapon :
			// Passes true only for the selected tab's button.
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
		scrollUI.Clear();
		// Rounds up: 12 entries give 12/5 = 2 with remainder 2, so 3 rows (15 slots), and slots 12
		// to 14 are hidden below. 0 entries give 0 rows, and nothing is added.
		int scrollCount = _equipInfoList.Count/scrollCountWidth;
		scrollCount = ((_equipInfoList.Count%scrollCountWidth) != 0) ?scrollCount+1 : scrollCount;
		List<ItemLibrayEquipSlot> libraySlotList = new List<ItemLibrayEquipSlot>();
		for(int i=0 ; i<scrollCount ; i++)
		{
			// Every row is loaded from the "ui_smithy" resources and added to the scroll before
			// its init call. Its slots are collected in row order, so flat slot index i shows
			// entry i.
			GameObject obj = SYResourceManager.loadAssetResourcesGameObject ("ui_smithy" , "ItemLibrayEquipSlotList");
			scrollUI.AddDragItem(obj);
			ItemLibrayEquipSlotList list = obj.GetComponent<ItemLibrayEquipSlotList>();
			list.init();
			for(int j=0 ; j<list.librayEquipSlotList.Count ; j++)
			{
				libraySlotList.Add(list.librayEquipSlotList[j]);
			}				
		}

		if(libraySlotList.Count != 0 )
		{
			for(int i=0 ; i<libraySlotList.Count ; i++ )
			{
				if(_equipInfoList.Count > i)
				{
					libraySlotList[i].init(_equipInfoList[i]);
				}
				else
				{
					libraySlotList[i].gameObject.SetActive(false);
				}
					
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
