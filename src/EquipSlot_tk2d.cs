/*
 * Draws one equipment entry from an EquipUIInfo into tk2d sprites. SetEquipItem chooses the
 * background, frame, element and rarity icons and loads the icon texture. SetColor then tints all
 * those parts with a single color.
 */
using UnityEngine;

public class EquipSlot_tk2d : MonoBehaviour
{

    public tk2dSprite spriteBack;
    public tk2dSprite spriteLine;
    public tk2dSprite spriteElement;
    public tk2dSprite spriteRarityIcon;
    public tk2dSpriteFromTexture textureEquipIcon;


    private tk2dSprite spriteEquip;

    public void SetEquipItem(EquipUIInfo _equipInfo){

        // A null entry leaves every sprite exactly as it was.
        if (_equipInfo != null){

            DefineItem.eElement element = (DefineItem.eElement)_equipInfo.element;
            DefineItem.eRarity rarity =  (DefineItem.eRarity)_equipInfo.rarity;

            // Weapon types show an element icon and an element-dependent background. Other types
            // hide the element icon and use item art chosen by rarity alone.
            if(DefineItem.WeaponType(_equipInfo.itemType) ){

                spriteElement.gameObject.SetActive(true);
                spriteElement.SetSprite( DefineIcon.GetElementIcon_M(element));
                spriteBack.SetSprite( DefineItem.GetSlotEquipBGName(element, rarity, true) );
                spriteLine.SetSprite( DefineItem.GetSlotEquipFrameName(rarity) );
            }
            else{
                
                spriteElement.gameObject.SetActive(false);                    
                spriteBack.SetSprite( DefineItem.GetSlotItemBGName(rarity, true) );
                spriteLine.SetSprite( DefineItem.GetSlotItemFrameName(rarity) );
            }

            spriteRarityIcon.SetSprite( DefineIcon.GetRarityIcon(rarity) );
            textureEquipIcon.texture = DefineIcon.GetEquipIconName_x250(_equipInfo.itemType, _equipInfo.itemId, _equipInfo.grade);
            MeshRenderer renderEquip = textureEquipIcon.gameObject.GetComponent<MeshRenderer>();
            // The texture is also written to the renderer's first material so the mesh displays
            // the new icon.
            renderEquip.materials[0].mainTexture = textureEquipIcon.texture;
            spriteEquip = textureEquipIcon.gameObject.GetComponent<tk2dSprite>();
        }
    }


    

    public void SetColor(Color _color){

        // Fetched lazily so SetColor also works when SetEquipItem has not yet run with a non-null
        // entry.
        if(spriteEquip == null){
            spriteEquip = textureEquipIcon.gameObject.GetComponent<tk2dSprite>();    
        }

        spriteBack.color = _color;
        spriteLine.color = _color;
        // The element sprite is tinted even while hidden, so it keeps the color if it is shown
        // later.
        spriteElement.color = _color;
        spriteRarityIcon.color = _color;
        spriteEquip.color = _color;
    }
    
}
