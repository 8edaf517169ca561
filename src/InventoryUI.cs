/*
 * Binds equipment data to NGUI slot widgets. EquipInfoDefault fills text labels and a stat line,
 * then hands the same EquipUIInfo to its EquipSlotUIInfo. The slot picks frame and background
 * sprites by whether the type is a weapon, and the icon size and dimensions by the 80-pixel flag.
 * A slot can be filled from an EquipUIInfo, from a dictionary wrapped in one, or from raw values.
 * Only the first two record the item for getEquipInfo. SetActive and ColorAction switch and tint
 * the shared set of slot widgets together.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EquipInfoDefault
{
	public EquipSlotUIInfo equipSlot;
	
	public UILabel labelType;
	public UILabel labelName;
	public UILabel labelLevel;

	public UISprite spriteState;
	public UILabel labelState;

	public EquipInfoDefault()
	{
	}

	/// <summary>
	/// Labels are set first and the slot last, and a null item hides most of the panel.
	/// </summary>
	public void SetEquipInfo(EquipUIInfo _equipInfo, bool _size_x80)
	{
		if (_equipInfo != null)
		{
			labelType.gameObject.SetActive(true);
			labelName.gameObject.SetActive(true);
			
			labelType.text	= DefineItem.GetEquipTypeText(_equipInfo.itemType);
			labelName.text = _equipInfo.itemName;

			if(labelLevel != null)
			{
				labelLevel.gameObject.SetActive(true);
				labelLevel.text = _equipInfo.level.ToString();
			}

			// One looked-up sprite name decides both the state icon and the state label. When it
			// is null, both are hidden.
			string _spriteName = DefineIcon.EquipStatusSprite(_equipInfo.itemType);
			if (spriteState != null)
			{
				if(_spriteName != null)
				{
					spriteState.gameObject.SetActive(true);
					spriteState.spriteName = _spriteName;
					spriteState.MakePixelPerfect();
				}
				else
				{
					spriteState.gameObject.SetActive(false);
				}
			}

			if(labelState != null)
			{
				if(_spriteName != null)
				{
					labelState.gameObject.SetActive(true);
					
					// The displayed value is looked up by the item's idx in the current
					// character's equipment data. It is not taken from _equipInfo itself, and "N0"
					// formats it with group separators and no decimals.
					Dictionary<string, object> _equipInfoDIc = SYGameDataManager.Instance.CharacterInfo.EquipInfo.getEquipmentIdx(_equipInfo.idx);
					
					labelState.text = SYGameDataManager.Instance.getEquipmentItemValue(_equipInfoDIc).ToString("N0");
				}
				else
				{
					labelState.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			labelType.gameObject.SetActive(false);
			labelName.gameObject.SetActive(false);

			if(labelLevel != null)
			{
				// On a null item the level label stays visible and shows "??".
				labelLevel.text = "??";
			}

			if (spriteState != null)
			{
				spriteState.gameObject.SetActive(false);
			}

			if(labelState != null)
			{
				labelState.gameObject.SetActive(false);
			}
		}

		
		equipSlot.SetEquipItem(_equipInfo, _size_x80);
	}
}

[System.Serializable]
public class EquipSlotUIInfo
{
    public UITexture textureEquipIcon;
    public UISprite spriteLine;
    public UISprite spriteGrade;
	public UISprite spriteElement;
    public UISprite spriteBg;
    public GameObject obj;

    /// <summary>
    /// Holds the last item passed through SetEquipItem(EquipUIInfo, bool), including null, and is
    /// exposed by getEquipInfo.
    /// </summary>
    private EquipUIInfo equipInfo;

    public EquipSlotUIInfo()
    {
    }

    public EquipUIInfo getEquipInfo
    {
        get { return equipInfo; }
    }

	/// <summary>
	/// A null dictionary is passed through as null, so the slot is hidden.
	/// </summary>
	public void SetEquipItemDic(Dictionary<string, object> _equipInfo, bool _size_x80)
	{
		SetEquipItem(_equipInfo != null ? new EquipUIInfo(_equipInfo) : null, _size_x80);
	}

	public void SetEquipItem(EquipUIInfo _equipInfo, bool _size_x80)
	{
        equipInfo = _equipInfo;

		if (_equipInfo != null)
		{
			// SetActive(true) turns the element icon on. The weapon check below turns it back off
			// for non-weapons, so this order matters.
			SetActive(true);

			DefineItem.eElement _element = (DefineItem.eElement)_equipInfo.element;
			DefineItem.eRarity _rarity = (DefineItem.eRarity)_equipInfo.rarity;

            // Weapons use equipment frame and background names, and the background also depends on
            // element. Other types use item sprite names that depend on rarity only.
            if (DefineItem.WeaponType(_equipInfo.itemType))
			{
				spriteElement.gameObject.SetActive(true);
				
				spriteLine.spriteName = DefineItem.GetSlotEquipFrameName(_rarity, _size_x80);
				spriteLine.MakePixelPerfect();

				if (spriteBg != null)
				{
					spriteBg.spriteName = DefineItem.GetSlotEquipBGName(_element, _rarity, _size_x80);
					spriteBg.MakePixelPerfect();
				}
			}
			else
			{
				spriteElement.gameObject.SetActive(false);

				spriteLine.spriteName = DefineItem.GetSlotItemFrameName(_rarity, _size_x80);
				spriteLine.MakePixelPerfect();
				
				if (spriteBg != null)
				{
					spriteBg.spriteName = DefineItem.GetSlotItemBGName(_rarity, _size_x80);
					spriteBg.MakePixelPerfect();
				}
			}

			spriteGrade.spriteName = DefineIcon.GetRarityIcon(_rarity);
			spriteGrade.MakePixelPerfect();

			// The 80-pixel layout forces a 24x24 small element icon. The 250-pixel layout uses the
			// medium icon at its native size.
			if(_size_x80)
			{
				spriteElement.spriteName = DefineIcon.GetElementIcon_S(_element);
				spriteElement.SetDimensions(24, 24);

				textureEquipIcon.mainTexture = DefineIcon.GetEquipIconName_x80(_equipInfo.itemType, _equipInfo.itemId, _equipInfo.grade);
				textureEquipIcon.shader = UnityEngine.Shader.Find("Unlit/Transparent Colored");
				textureEquipIcon.SetDimensions(80, 80);
			}
			else
			{
				spriteElement.spriteName = DefineIcon.GetElementIcon_M(_element);
				spriteElement.MakePixelPerfect();

				textureEquipIcon.mainTexture = DefineIcon.GetEquipIconName_x250(_equipInfo.itemType, _equipInfo.itemId, _equipInfo.grade);
				textureEquipIcon.shader = UnityEngine.Shader.Find("Unlit/Transparent Colored");
				textureEquipIcon.SetDimensions(250, 250);
			}
        }
        else
        {
            SetActive(false);
        }

	}
	/// <summary>
	/// Draws the same layout from raw values. It does not set equipInfo, so getEquipInfo keeps
	/// whatever was stored before.
	/// </summary>
	public void SetEquipItem(int _element, int _rarity, string _type, string _id, int _grade, bool _size_x80)
	{
		SetActive(true);

		DefineItem.eElement _eElement = (DefineItem.eElement)_element;
		DefineItem.eRarity _eRarity = (DefineItem.eRarity)_rarity;

		if (DefineItem.WeaponType(_type))
		{
			spriteElement.gameObject.SetActive(true);

			spriteLine.spriteName = DefineItem.GetSlotEquipFrameName(_eRarity, _size_x80);
			spriteLine.MakePixelPerfect();
			
			if (spriteBg != null)
			{
				spriteBg.spriteName = DefineItem.GetSlotEquipBGName(_eElement, _eRarity, _size_x80);
				spriteBg.MakePixelPerfect();
			}
		}
		else
		{
			spriteElement.gameObject.SetActive(false);
			
			spriteLine.spriteName = DefineItem.GetSlotItemFrameName(_eRarity, _size_x80);
			spriteLine.MakePixelPerfect();

			if (spriteBg != null)
			{
				spriteBg.spriteName = DefineItem.GetSlotItemBGName(_eRarity, _size_x80);
				spriteBg.MakePixelPerfect();
			}
		}

		spriteGrade.spriteName = DefineIcon.GetRarityIcon(_eRarity);
		spriteGrade.MakePixelPerfect();

		if(_size_x80)
		{
			spriteElement.spriteName = DefineIcon.GetElementIcon_S(_eElement);
			spriteElement.SetDimensions(24, 24);
			
			textureEquipIcon.mainTexture = DefineIcon.GetEquipIconName_x80(_type, _id, _grade);
			textureEquipIcon.shader = UnityEngine.Shader.Find("Unlit/Transparent Colored");
			textureEquipIcon.SetDimensions(80, 80);
		}
		else
		{
			spriteElement.spriteName = DefineIcon.GetElementIcon_M(_eElement);
			spriteElement.MakePixelPerfect();
			
			textureEquipIcon.mainTexture = DefineIcon.GetEquipIconName_x250(_type, _id, _grade);
			textureEquipIcon.shader = UnityEngine.Shader.Find("Unlit/Transparent Colored");
			textureEquipIcon.SetDimensions(250, 250);
		}
	}

	/// <summary>
	/// spriteBg and obj are optional. The icon, frame, grade and element widgets must be assigned.
	/// </summary>
	public void SetActive(bool _active)
    {
		if(spriteBg != null)
		{
			spriteBg.gameObject.SetActive(_active);
		}

		if(obj != null)
		{
			obj.SetActive( _active );
		}

        textureEquipIcon.gameObject.SetActive(_active);
        spriteLine.gameObject.SetActive(_active);
        spriteGrade.gameObject.SetActive(_active);
        spriteElement.gameObject.SetActive(_active);
    }

	/// <summary>
	/// Tints every slot widget together, with spriteBg only when assigned.
	/// </summary>
	public void ColorAction(UnityEngine.Color _color)
	{
		if(spriteBg != null)
		{
			spriteBg.color = _color;
		}

		textureEquipIcon.color = _color;
		spriteLine.color = _color;
		spriteGrade.color = _color;
		spriteElement.color = _color;
	}

}
