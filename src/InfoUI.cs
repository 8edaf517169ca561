/*
 * Binds item data to NGUI widgets for item slots. ItemInfoDefault pairs a slot with a kind label
 * and passes the item straight to ItemSlotUIInfo. The slot can be filled in two ways: from an
 * ItemUIInfo, choosing 80 or 250 pixel icons, or from a bare item id through the SetSprite
 * overloads. The id-based overloads chain from the bool form to the colour form to the count form.
 * Each adds one step: tint, or the not-have markers. Most widget fields are optional and
 * null-checked, but textureItemIcon is always used.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ItemInfoDefault
{
    public ItemSlotUIInfo itemSlot;
    public UILabel labelKind;

    public ItemInfoDefault()
    {
    }

    /// <summary>
    /// The slot is updated even for a null item, so it hides itself; the kind label is then hidden
    /// too.
    /// </summary>
    public void SetItemInfo(ItemUIInfo _itemUIInfo)
    {
		itemSlot.SetItemInfo(_itemUIInfo);

		if (_itemUIInfo != null)
			{
				labelKind.gameObject.SetActive(true);
				labelKind.text = DefineItem.GetItemTypeText(_itemUIInfo.type);
			}
			else
			{
				labelKind.gameObject.SetActive(false);
			}

    }
}

[System.Serializable]
public class ItemSlotUIInfo
{
	public GameObject mainObject;

    public UITexture textureItemIcon;
    public UISprite spriteLien;
	public UISprite spriteBg;
	public UILabel labelItemName;
    public UILabel labelItemCount;
    public UILabel labelItemNotHave;
    public GameObject obj;
    public UISprite sptieFrame;

    public ItemSlotUIInfo()
    {
    }

    /// <summary>
    /// Uses the 80-pixel icon size by default.
    /// </summary>
    public void SetItemInfo(ItemUIInfo _itemUIInfo)
    {
		SetItemInfo (_itemUIInfo, true);
    }


	/// <summary>
	/// A null item hides the slot. Otherwise the flag picks both the icon texture size and the
	/// widget dimensions, 80x80 when true and 250x250 when false.
	/// </summary>
	public void SetItemInfo(ItemUIInfo _itemUIInfo, bool _size_x80)
	{
		if (_itemUIInfo != null)
		{
			if(mainObject != null){mainObject.SetActive(true);}

            // Resets the tint, because SetSprite(_id, Color) can leave the icon half transparent
            // from an earlier use of this slot.
            textureItemIcon.color = UnityEngine.Color.white;
			textureItemIcon.gameObject.SetActive(true);
			if(_size_x80){
				textureItemIcon.mainTexture = DefineIcon.GetItemIconName(_itemUIInfo.itmeId, DefineIcon.eIconSize.X80);
				textureItemIcon.SetDimensions(80, 80);
			}
			else{
				textureItemIcon.mainTexture = DefineIcon.GetItemIconName(_itemUIInfo.itmeId, DefineIcon.eIconSize.X250);
				textureItemIcon.SetDimensions(250, 250);
			}
			
			if (spriteBg != null)
			{
				spriteBg.gameObject.SetActive(true);
				spriteBg.spriteName = DefineItem.GetSlotItemBGName (_itemUIInfo.rarity, true);
				spriteBg.MakePixelPerfect();
			}

			if (spriteLien != null)
			{
				spriteLien.gameObject.SetActive(true);
				spriteLien.spriteName = DefineItem.GetSlotItemFrameName(_itemUIInfo.rarity);
				spriteLien.MakePixelPerfect();
			}


			if (labelItemName != null)
			{
				labelItemName.gameObject.SetActive(true);
				labelItemName.text = _itemUIInfo.itmeNmae;
			}

			if (labelItemCount != null)
			{
				labelItemCount.text = _itemUIInfo.amount.ToString();
				labelItemCount.gameObject.SetActive(true);
			}

			// On this path labelItemNotHave is always hidden when assigned; only the SetSprite(_id,
			// bool) overload shows it.
			if(labelItemNotHave != null)
			{
				labelItemNotHave.gameObject.SetActive(false);
			}
		}
		else
		{
            // When mainObject is assigned, only it is turned off. The widgets are hidden one by
            // one only when it is unassigned.
            if (mainObject != null)
            {
                mainObject.SetActive(false);
            }
            else
            {
                textureItemIcon.gameObject.SetActive(false);
                
                if (spriteBg != null)
                {
                    spriteBg.gameObject.SetActive(false);
                }

                if (labelItemName != null)
                {
                    labelItemName.gameObject.SetActive(false);
                }

                if (labelItemCount != null)
                {
                    labelItemCount.gameObject.SetActive(false);
                }
				
				if(spriteLien != null)
				{
					spriteLien.gameObject.SetActive(false);
				}

				if(labelItemNotHave != null)
				{
					labelItemNotHave.gameObject.SetActive(false);
				}

				if(sptieFrame != null)
				{
					sptieFrame.gameObject.SetActive(false);
				}
            }
		}
	}
    /// <summary>
    /// Needs mainObject to be assigned.
    /// </summary>
    public void setPosition(UnityEngine.Vector3 position)
    {
        mainObject.transform.localPosition = position;
    }
    /// <summary>
    /// The rarity for the background and frame is read from the "item_list" entry for _id. It is
    /// parsed as an int, so a missing id or a non-numeric value throws here. Unlike SetItemInfo,
    /// this does not reset the icon colour.
    /// </summary>
    public void SetSprite(string _id, string _count)
    {
        if (mainObject != null)
        {
            mainObject.SetActive(true);
        }
        
        textureItemIcon.gameObject.SetActive(true);
        labelItemCount.gameObject.SetActive(true);


        textureItemIcon.mainTexture = DefineIcon.GetItemIconName_x80(_id);
        labelItemCount.text = _count;


        Dictionary<string, object> _itemInfo = SYGameInfoManager.Instance.getInfoByItemID("item_list", _id);
        DefineItem.eRarity _itemRarity = (DefineItem.eRarity)int.Parse(_itemInfo["rarity"].ToString());
        
        if (spriteBg != null)
        {
            spriteBg.gameObject.SetActive(true);
            spriteBg.spriteName = DefineItem.GetSlotItemBGName(_itemRarity, true);
            spriteBg.MakePixelPerfect();
        }

        if (spriteLien != null)
        {
            spriteLien.gameObject.SetActive(true);
            spriteLien.spriteName = DefineItem.GetSlotItemFrameName(_itemRarity);
            spriteLien.MakePixelPerfect();
        }
    }

    /// <summary>
    /// The count label is fixed at "1", and the tint is applied after the texture is set.
    /// </summary>
    public void SetSprite(string _id, UnityEngine.Color _color)
    {
        SetSprite(_id, "1");
        textureItemIcon.color = _color;
    }

    /// <summary>
    /// An item the player lacks is drawn at alpha 0.5, with the not-have label and frame shown. An
    /// item they have is drawn opaque white with both hidden.
    /// </summary>
    public void SetSprite(string _id, bool isHave)
    {
        UnityEngine.Color color = UnityEngine.Color.white;
        if (!isHave)
        {
            color.a = isHave ? 1.0f : 0.5f;
        }

        SetSprite(_id, color);

		if(labelItemNotHave != null)
		{
            labelItemNotHave.gameObject.SetActive(!isHave);
        }
		if(sptieFrame != null)
		{
            sptieFrame.gameObject.SetActive(!isHave);
        }
	}


}
