/*
 * Draws one item entry into tk2d sprites. SetItem stores the ItemUIInfo and, when it is not null,
 * loads the icon texture and picks the frame and background by rarity. SetColor tints the icon,
 * frame and background together.
 */
using UnityEngine;

public class ItemSlot_tk2d : MonoBehaviour {

    public tk2dSpriteFromTexture textureItemIcon;
    public tk2dSprite spriteItemLine;
   
    public tk2dSprite spriteItemBG;

    public ItemUIInfo itemInfo;

    private tk2dSprite spriteIteme;
    public void SetItem(ItemUIInfo _itemInfo){
        // The reference is stored even when it is null. In that case the visuals stay as they
        // were.
        itemInfo = _itemInfo;

        if (_itemInfo != null)
        {

            textureItemIcon.texture = DefineIcon.GetItemIconName_x250(_itemInfo.itmeId);
            MeshRenderer render = textureItemIcon.gameObject.GetComponent<MeshRenderer>();
            render.materials[0].mainTexture = textureItemIcon.texture;
            spriteIteme = textureItemIcon.gameObject.GetComponent<tk2dSprite>();

            spriteItemLine.SetSprite( DefineItem.GetSlotItemFrameName(_itemInfo.rarity) );
            spriteItemBG.SetSprite( DefineItem.GetSlotItemBGName(_itemInfo.rarity, true) );
        }
    }





    public void SetColor(Color _color){
        // The icon sprite is looked up on every call instead of being cached, so tinting works
        // even before any SetItem.
        tk2dSprite spriteItem = textureItemIcon.gameObject.GetComponent<tk2dSprite>();
        spriteItem.color = _color;

        spriteItemLine.color = _color;
        spriteItemBG.color = _color;

    }
}
