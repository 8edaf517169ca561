/*
 * Holds scene references for a tk2d-based arena screen: a scroll map, two start sprites, three
 * lists of point sprites and the ally and enemy icon textures. Its init only hides the icon
 * objects of both icon lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class Arena_MainUI_tk2d_1 : SYLayer {
    public Transform scrollMap;

    public tk2dSprite spriteStart1;
    public tk2dSprite spriteStart2;

    // 라인 스파이트.
    public List<tk2dSprite> sptireTopPointList = new List<tk2dSprite>();
    public List<tk2dSprite> sptireMiddlePointList = new List<tk2dSprite>();
    public List<tk2dSprite> sptireBottomPointList = new List<tk2dSprite>();

    // 캐릭터 아이콘 목록.
    public List<tk2dSpriteFromTexture> textureAllyList = new List<tk2dSpriteFromTexture>();
    public List<tk2dSpriteFromTexture> textureEnemyList = new List<tk2dSpriteFromTexture>();

    public SYUserScript userScript;

    /// <summary>
    /// Deactivates every ally icon and then every enemy icon; an empty list simply hides nothing.
    /// </summary>
    public override void init() {
        // 캐릭터 아이콘 모두 가리기.
        for (int i = 0; i < textureAllyList.Count; i++) {
            textureAllyList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < textureEnemyList.Count; i++) {
            textureEnemyList[i].gameObject.SetActive(false);
        }
    }
}
