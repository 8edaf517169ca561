/*
 * Holds the tk2d side of the formation screen (portrait sprite, shared DragUI, scroll container
 * and placement slot transforms) and loads character models into them. MainUI_Position calls
 * SetLoadChara for placed characters, SetLoadScrollChara for scroll entries, and SetCharaImg for
 * the portrait.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUI_Position_tk2d : SYLayer {
    public tk2dSpriteFromTexture textureChara;                              // 캐릭터 이미지
    public DragUI dragUI;                                                   // 드래그할때 사용하는 dragUI
    public Transform tranSlotCharacter;                                     // 배치할 캐릭터가 시작되는 곳
    // 캐릭터 배치 가능한 칸
    public List<Transform> dragUISlotList = new List<Transform>();

    public override void init() {
        base.init ();
    }
    /// <summary>
    /// 캐릭터 이미지 교체
    /// </summary>
    public void SetCharaImg(string _imgName) {
        // A null name hides the portrait. Otherwise the texture is loaded and also set on the
        // first material of the MeshRenderer, so the mesh draws the new image.
        if(_imgName != null) {
            textureChara.gameObject.SetActive (true);
            textureChara.texture = Defien_Character.GetCharaImg(_imgName);
            MeshRenderer meshRenderer = textureChara.gameObject.GetComponent<MeshRenderer> ();
            meshRenderer.materials[0].mainTexture = textureChara.texture;
            tk2dSprite sprite = textureChara.gameObject.GetComponent<tk2dSprite> ();
        }
        else {
            textureChara.gameObject.SetActive (false);
        }
    }
    /// <summary>
    /// 캐릭터 로드
    /// </summary>
    public GameObject SetLoadChara (CharacterUIInfo _characterUIInfo, int _position){
        // Positions are 1-based; position 1 uses dragUISlotList[0].
        int id = _position - 1;
        GameObject itemObject = SYResourceManager.loadAssetResourcesGameObject ("spine_character", "CHARACTER");
        SYUserScript userScript = itemObject.GetComponent<SYUserScript> ();
        userScript.initUI (_characterUIInfo.id, _characterUIInfo.jobId, _characterUIInfo.level, SYGameDataManager.Instance.CharacterInfo);
        SetCharaPos (itemObject, dragUISlotList[id]);

        return itemObject;
    }

    /// <summary>
    /// Parents the object, resets its local position to the slot's origin and sets its scale to
    /// one, so the model takes the slot's transform.
    /// </summary>
    public void SetCharaPos(GameObject _itemObject, Transform _tran) {
        _itemObject.transform.parent = _tran;
        _itemObject.transform.localPosition = Vector3.zero;
        _itemObject.transform.localScale = Vector3.one;
    }

    public SYUserScript SetLoadScrollChara(Transform _tran, CharacterUIInfo _characterUIInfo) {
        GameObject itemObject11 = SYResourceManager.loadAssetResourcesGameObject ("spine_character", "CHARACTER");
        SYUserScript userScript1 = itemObject11.GetComponent<SYUserScript>();
        userScript1.initUI(_characterUIInfo.id, _characterUIInfo.jobId, _characterUIInfo.level, SYGameDataManager.Instance.CharacterInfo);


        Transform tarns = itemObject11.transform;
        tarns.parent = _tran;
        Vector3 pos = Vector3.zero;
        // Scroll models sit 80 units below their anchor, while placed models sit at the slot
        // origin.
        pos.y = -80;
        itemObject11.transform.parent = tarns.parent;
        itemObject11.transform.localPosition = pos;
        itemObject11.transform.localScale = Vector3.one;
        return userScript1;
    }
}
