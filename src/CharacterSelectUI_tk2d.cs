/*
 * A SYLayer holding inspector references to an input object, a character sprite and an
 * SYUserScript.
 */
using UnityEngine;

public class CharacterSelectUI_tk2d : SYLayer
{
    public GameObject objInput;
    public tk2dSpriteFromTexture spriteChara;

    public SYUserScript chara;
}
