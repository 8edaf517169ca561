/*
 * Runs the formation screen, where characters are dragged from a paged scroll of owned characters
 * into placement slots. init pairs every DragUISlotPosition with its tk2d transform and the shared
 * DragUI, builds the scroll pages, places characters from their saved positions, and blanks the
 * stat panel. Drag events update isDarg and the stat panel. A drop either marks the matching
 * scroll slot as placed or removes the dropped item once the occupied count exceeds charaCount. On
 * OK, getPosition compares the slots with the saved characterPos map; if anything differs, the new
 * formation is stored locally and sent to the server, and the layer closes on a successful reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainUI_Position : SYLayer {

    public const int scrollCountWidth = 6;                           // 스크롤 1페이지 갯수
    public const float scrollWidth = 836;                            // 스넵 거리
    // 캐릭터 갯수
    private const int minCharaCount = 2;

    public UILabel labelName;                                       // 캐릭터 이름
    public UILabel labelLevel;                                      // 캐릭터 레벨
    public UILabel labelHp;                                         // 캐릭터 HP
    public UILabel labelAtk;                                        // 캐릭터 공격력
    public UILabel labelDef;                                        // 캐릭터 방어력
    public UISlider sliderExp;                                      // 캐릭터 경험치ui
    public UILabel labelJobNam;                                     // 캐릭터 직업 
    public Transform tranSlotCharacter;                             // 스크롤 부모 위치
    public UIScaleButton buttonOk;
    [System.Serializable]
    public class LabelTextGroup {
        public GameObject objCharSlot;
        public UILabel labelnaem;
        public UILabel labellevel;
    }

    public List<LabelTextGroup> textGroupList = new List<LabelTextGroup>();

    public List<DragUISlotPosition> dragUISlotList = new List<DragUISlotPosition>();                                                    // 캐릭터 배치 드래그 버튼들
    List<ItemSlotCharacter> slotCharaList = new List<ItemSlotCharacter>();
    /// <summary>
    /// Filled with Dictionary.Add, which throws on a duplicate id.
    /// </summary>
    private Dictionary<string, CharacterUIInfo> characterInfoDic = new Dictionary<string, CharacterUIInfo>();                           // userID : 유저정보 딕셔너리
    /// <summary>
    /// Positions are 1-based and equal the dragUISlotList index + 1. This is the saved formation
    /// that getPosition compares against.
    /// </summary>
    private Dictionary<string, int> characterPos = new Dictionary<string, int>();                                                       // userID, position : 배치된 슬롯 딕셔너리

    private MainUI_Position_tk2d tk2dObj;

    /// <summary>
    /// Set on drag start and cleared on drop or removal; the revert button is ignored while it is
    /// set, as OK is.
    /// </summary>
    private bool isDarg;                                                                                                                // 드래그할 때 Ok Btn 터치 못하게

    /// <summary>
    /// Maximum number of occupied slots. Going above it makes the drop handler remove the dropped
    /// item and makes OK show an error popup.
    /// </summary>
    private int charaCount = 4;

    /// <summary>
    /// pageCount is set in SetLoadCharaSlot, and pageIndex is the 0-based page currently shown.
    /// </summary>
    private int pageCount;                                                                                     // 스크롤 활용 페이지
    private int pageIndex;                                                                                     // 스크롤 활용 페이지
    public override void init(Dictionary<string, object> _dic) {
        SYEffectManager.Instance.pushEffect (Effect_Index.EffectBlack);

        base.init(_dic);

        tk2dObj = ((GameObject)_dic["tk2dObj"]).GetComponent<MainUI_Position_tk2d>();
   
        // dragUISlotList and tk2dObj.dragUISlotList are paired by index, so the tk2d list needs at
        // least as many entries.
        for(int i = 0; i < dragUISlotList.Count; i++) {
            dragUISlotList[i].init (tk2dObj.dragUI, gameObject); 
            dragUISlotList[i].tk2dTran = tk2dObj.dragUISlotList[i];
        }
        SetLoadCharaSlot();                                                                                                               // 캐릭터 슬롯 설정
        SetLoadCharaPositions ();                                                                                                        // 배치된 캐릭터 화면에 출력 
        // A null character hides the stat panel until a character is dragged.
        SetCharacterInfo (null, 0, 0, 0);
    }
    /// <summary>
    /// 캐릭터 슬롯 설정
    /// </summary>
    public void SetLoadCharaSlot() {
        slotCharaList.Clear ();
        ArrayList cList = SYGameDataManager.Instance.CharacterInfo.getCharacterList ();
        foreach(Dictionary<string, object> charInfo in cList) {
            CharacterUIInfo characterInfo = new CharacterUIInfo (charInfo);
            characterInfoDic.Add (characterInfo.id, characterInfo);
        }      

        // Pages = ceiling(count / 6). Example: 13 characters give 13 / 6 = 2, plus 1 for the
        // remainder, so 3 pages; 12 characters give exactly 2.
        int slotCount = cList.Count % scrollCountWidth == 0 ? 0 : 1;
        slotCount += cList.Count / scrollCountWidth;

        pageCount = slotCount;
        // Each page loads an NGUI list and a tk2d twin at the same x offset, so both move together
        // when ActionMoveObject scrolls.
        for(int page = 0 ;  page < slotCount ; page++) {
            GameObject slotCharaListObject = SYResourceManager.loadAssetResourcesGameObject ("ui_position", "ItemSlotCharacterList", tranSlotCharacter);
            GameObject slotCharaListTk2dObject = SYResourceManager.loadAssetResourcesGameObject ("ui_position", "ItemSlotCharacterList_tk2d", tk2dObj.tranSlotCharacter);
            Vector3 pos = new Vector3(page * scrollWidth, 0, 0);
            slotCharaListObject.transform.localPosition = pos;
            slotCharaListTk2dObject.transform.localPosition = pos;

            ItemSlotCharacterList itemSlotCharacterList = slotCharaListObject.GetComponent<ItemSlotCharacterList>();
            ItemSlotCharacterList_tk2d itemSlotCharacterList_tk2d = slotCharaListTk2dObject.GetComponent<ItemSlotCharacterList_tk2d>();
            for(int slot = 0 ; slot < itemSlotCharacterList.slotCharaList.Count ; slot++) {
                // Global index of this slot. Slots past the last character are still initialised
                // but get null data, and only filled slots are added to slotCharaList.
                int index = (page * scrollCountWidth) + slot;
                itemSlotCharacterList.slotCharaList[slot].init (tk2dObj.dragUI, gameObject);
                if(index < cList.Count) {
                    Dictionary<string, object> sm_MemberCharInfo = (Dictionary<string, object>)cList[index];
                    CharacterUIInfo characterInfo = new CharacterUIInfo (sm_MemberCharInfo);
                    SYUserScript userScript = tk2dObj.SetLoadScrollChara (itemSlotCharacterList_tk2d.tranCharaLsit[slot], characterInfo);
                    itemSlotCharacterList.slotCharaList[slot].SetCharacterItem(index, characterInfo, itemSlotCharacterList_tk2d.tranCharaLsit[slot], userScript);
                    slotCharaList.Add (itemSlotCharacterList.slotCharaList[slot]);
                }
                else {
                    itemSlotCharacterList.slotCharaList[slot].SetCharacterItem(index, null, itemSlotCharacterList_tk2d.tranCharaLsit[slot], null);
                }
            }
        }
    }

    /// <summary>
    /// Unmarks every saved character in the scroll, destroys every item in the slots, then reloads
    /// the saved positions, returning the screen to the stored formation. The loop runs before
    /// SetLoadCharaPositions clears characterPos.
    /// </summary>
    private void Revert () {
        foreach (KeyValuePair<string, int> pair in characterPos) {
            OnDestroySlotChara (pair.Key);
        }
        for (int i = 0; i < dragUISlotList.Count; i++) {
            DragUISlotPosition dragUISlotPos = dragUISlotList [i];
            Transform itemTran = dragUISlotPos.GetItem ();  
            if (itemTran != null) {
                dragUISlotPos.DestroyItem (itemTran);
            }
            
        }
        SetLoadCharaPositions ();
    } 

    /// <summary>
    /// 배치된 캐릭터 화면에 출력
    /// </summary>
    public void SetLoadCharaPositions() {
        // Rebuilt from the data manager on each call. Each 1-based position indexes dragUISlotList
        // at position − 1, so it must lie between 1 and the slot count. Entries whose character
        // data is missing are skipped.
        characterPos.Clear ();
        ArrayList sm_MemList = SYGameDataManager.Instance.CharacterInfo.getCharacterPositions ();                                   // 배치된 캐럭터 유유저ID , 위치
        int charaCount = 0;
        foreach(object obj in sm_MemList) {
            Dictionary<string, object> characterPosInfo = (Dictionary<string, object>)obj;

            string id = characterPosInfo["character_id"].ToString ();
            int position = int.Parse (characterPosInfo["position"].ToString ());

            Dictionary<string, object> charInfo = SYGameDataManager.Instance.CharacterInfo.getCharacterData (id);
            if(charInfo == null) {
                continue;
            }
            CharacterUIInfo characterInfo = new CharacterUIInfo(charInfo);
            dragUISlotList[position - 1].SetItem (tk2dObj.SetLoadChara (characterInfo, position).transform);
            characterPos.Add (characterInfo.id, position);
            charaCount++;
        }
    }

    private void CharaInfoSetActive(bool _active) {
        labelName.gameObject.SetActive(_active);
        labelLevel.gameObject.SetActive(_active);
        labelHp.gameObject.SetActive(_active);
        labelAtk.gameObject.SetActive(_active);
        labelDef.gameObject.SetActive(_active);
        labelJobNam.gameObject.SetActive(_active);
    }
    /// <summary>
    /// Writes into textGroupList at _index, which must be within that list.
    /// </summary>
    private void SetCharacterName(int _index, string _name, int _level) {
        textGroupList[_index].labelnaem.text = _name;
        textGroupList[_index].labellevel.text = _level.ToString();
    }

    /// <summary>
    /// 캐릭터 스텟 정보 출력
    /// </summary>
    public void SetCharacterInfo(CharacterUIInfo _characterUIInfo, int _hp, float _atk, float _def) {
        // null hides the labels, the exp fill and the portrait; this is the empty state used at
        // start and after a revert.
        if(_characterUIInfo == null) {
            CharaInfoSetActive(false);
            sliderExp.foregroundWidget.gameObject.SetActive(false);
            tk2dObj.SetCharaImg(null);
        }
        else {
            CharaInfoSetActive(true);
            labelHp.text = _hp.ToString("N0");
            labelAtk.text = _atk.ToString("N0");
            labelDef.text = _def.ToString("N0");

            labelName.text = _characterUIInfo.name;
            labelLevel.text = Define.GetSYServerText(2206) + _characterUIInfo.level.ToString();
            labelJobNam.text = _characterUIInfo.jobName;

            Dictionary<string, object> charInfo = SYGameDataManager.Instance.CharacterInfo.getCharacterData(_characterUIInfo.id);
            Dictionary<string, object> expInfo = SYGameInfoManager.Instance.getInfoByCharacterID("character_exp_table_list", _characterUIInfo.id);
            Dictionary<string, object> expDic = (Dictionary<string, object>)expInfo["exp_table"];
            int exp = int.Parse (charInfo["exp"].ToString ());
            // Here the fill is raw exp divided by the next level's table value, not progress
            // within the level. Example: exp 150 and table[level+1] 200 give 0.75. Zero exp hides
            // the fill.
            int expNode =  int.Parse (expDic[ (_characterUIInfo.level+1).ToString ()].ToString ());

            if(exp == 0) {
                sliderExp.foregroundWidget.gameObject.SetActive(false);
            }
            else {
                sliderExp.foregroundWidget.gameObject.SetActive(true);
                sliderExp.value = (float)exp / (float)expNode;
            }

            tk2dObj.SetCharaImg(_characterUIInfo.id);
        }
    }

    /// <summary>
    /// 캐릭터 DragUISlotPosition 에 Drop 됐을 때
    /// </summary>
    private void OnSetDargUISlotClick(GameObject _obj) {
        // Drop handler. While the occupied count is within charaCount, the first scroll slot whose
        // id matches the dropped model is marked selected. Otherwise the dropped item is
        // destroyed. Example with charaCount 4: filling a fifth slot makes posCount 5, and the
        // item is removed.
        isDarg = false;
        DragUISlotPosition dargUISlot =  _obj.GetComponent<DragUISlotPosition>() ;                                  // 현재 DragUISlotPosition
        int posCount = GetPosCount ();
        if(posCount <= charaCount) {
            SYUserScript userScript = dargUISlot.GetItem ().gameObject.GetComponent<SYUserScript> ();                           // 현재 DragUISlotPosition의 캐릭터 script
            for(int i = 0; i < slotCharaList.Count; i++) {                                                                      // 모든 배치된 botton
                if(slotCharaList[i].GetCharacterUIInfo().id.CompareTo(userScript.m_ID) == 0) {                                  // DragUISlotPosition와 배치된 botton id 비교
                    slotCharaList[i].OnSelectChara(true);                                                                       // 찾은 배치 botton
                    return;
                }
            }
        }
        else {
            Transform item = dargUISlot.GetItem();
            dargUISlot.DestroyItem (item);
        }
    }

    /// <summary>
    /// 캐릭터 드래그 스캔
    /// </summary>
    private void OnDargUISlotClick(SYUserScript _chara) {
        // Drag start: shows stats read from the dragged model, but only for ids known from the
        // owned list.
        isDarg = true;
        if(characterInfoDic.ContainsKey(_chara.m_ID)) {
            SetCharacterInfo(characterInfoDic[_chara.m_ID], _chara.HP, _chara.getAttack(), _chara.getDefense());
        }
    }

    /// <summary>
    /// 드래그 스캔멈춤
    /// </summary>
    private void OnDargUISlotClick(bool _isDown) {
        // Overload taking a bool: sets isDarg directly from the press state.
        isDarg = _isDown;
    }

    /// <summary>
    /// 캐릭터 DragUISlotPosition 에서 사라졌을 때
    /// </summary>
    private void OnDestroySlotChara(string _charaId) {
        // Called when a model leaves a slot and from Revert. It clears isDarg and unmarks the
        // first scroll slot with that id.
        isDarg = false;
        for(int i = 0; i < slotCharaList.Count; i++) {                                                                      // 모든 배치된 botton
            if(slotCharaList[i].GetCharacterUIInfo().id.CompareTo(_charaId) == 0) {                                         // DragUISlotPosition와 배치된 botton id 비교
                slotCharaList[i].OnSelectChara(false);                                                                      // 찾은 배치 botton
                return;
            }
        }
    }

    public void SetPosition() {
        for(int i = 0; i < dragUISlotList.Count; i++) {
            Transform tranItem = dragUISlotList[i].GetItem();
            if(tranItem != null) {
                SYUserScript userScript = tranItem.gameObject.GetComponent<SYUserScript>();
            }
        }
    }

    /// <summary>
    /// Counts the slots whose GetItem is not null.
    /// </summary>
    private int GetPosCount () {
        int count = 0;
        for(int i = 0; i < dragUISlotList.Count; i++) {
            Transform tranItem = dragUISlotList[i].GetItem();
            if(tranItem != null) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 변경된 캐릭터 위치 정보 배열 return
    /// </summary>
    public ArrayList getPosition() {
        // Builds {character_id, position} entries in slot order, with 1-based positions as
        // strings. It flags a change when a placed id is new or sits at a different position.
        // Returns null when nothing changed, which OK treats as closing without saving. Example:
        // saved {A:1, B:2} with only A now in slot 2 returns [{A, "2"}].
        ArrayList pos = new ArrayList();
        bool isPositionChange = false;
        for(int i = 0; i < dragUISlotList.Count; i++) {
            Transform tranItem = dragUISlotList[i].GetItem();
            if(tranItem != null) {
                SYUserScript userScript = tranItem.gameObject.GetComponent<SYUserScript>();

                Dictionary<string, object> characterPosInfo = new Dictionary<string, object>();                                     // 캐릭터배치된, 해당슬롯 정보
                characterPosInfo["character_id"] = userScript.m_ID;
                characterPosInfo["position"] = (i + 1).ToString();
                pos.Add(characterPosInfo);

                if(characterPos.ContainsKey(userScript.m_ID)) {
                    if(characterPos[userScript.m_ID] != i + 1) {
                        isPositionChange = true;
                    }
                }
                else {
                    isPositionChange = true;
                }
            }
        }

        // Catches removals. Taking out a saved character while the others stay put leaves every
        // remaining id unchanged, so only the count shows the change.
        if(characterPos.Count != GetPosCount()) {
            isPositionChange = true;
        }

        return isPositionChange ? pos : null;
    }


    /// <summary>
    /// OK Button 클릭시
    /// </summary>
    private void OnOkClick() {
        if(isDarg) {
            return;
        }
        // Zero occupied slots, or more than charaCount, shows an error popup and keeps the layer
        // open.
        if (GetPosCount() == 0||GetPosCount() > charaCount) {
			PopupCommon sm_PopupCommon = PopupCommon.show();
			sm_PopupCommon.setTitle(Define.GetSYServerText (2214));
			sm_PopupCommon.setMessage(Define.GetSYServerText (2212));
			sm_PopupCommon.addDoneButton (Define.GetSYServerText (2213), null);
        }
        else {
            SetPosition();
            ArrayList pos = getPosition();
            if(pos != null) {
                // The data manager receives the new formation before the request is sent.
                SYGameDataManager.Instance.CharacterInfo.setCharacterPositions(pos);

                JSONObject poses = new JSONObject();
                foreach(Dictionary<string, object> userInfo in pos) {
                    // The request maps each character id to its integer position; a character in
                    // the second slot maps to 2.
                    poses.AddField(userInfo["character_id"].ToString(), int.Parse(userInfo["position"].ToString()));
                }
                WebObject webObject = new WebObject();
                webObject.WebEvent += new WebObject.WebDelegate(resultChangePosition);
                webObject.setParam("command", "character_position_change");
                webObject.setParam("positions", poses.print());
                WebConnector.Instance.request(webObject);
            }
            else {
                SYSceneManager.Instance.popLayer();
            }
        }
    }

    public void resultChangePosition (Dictionary<string, object> result) {
        // state arrives as a string. Only the OK result closes the layer; any other state leaves
        // it open.
        int state = int.Parse((string)result["state"]);
        if(state == (int)SYDefine.eRESULT.OK) {
            SYSceneManager.Instance.popLayer();
        }
    }

    /// <summary>
    /// 취소 Button 클릭시
    /// </summary>
    private void OnRevertClick() {
        if(isDarg) {
            return;
        }
        Revert();
        SetCharacterInfo(null, 0, 0, 0);
    }

    /// <summary>
    /// 좌측/우측 Button 클릭시
    /// 스크롤 시작
    /// </summary>
    private void MoveObject(int _index) {
        // A move to the current page is ignored. Otherwise page n is scrolled to x = −836·n; for
        // example, page 2 targets x = −1672.
        if(pageIndex == _index) {
            return;
        }
        pageIndex = _index;

        Vector3 pos = Vector3.zero;
        pos.x = -(scrollWidth * pageIndex);
        StartCoroutine(ActionMoveObject(pos));
    }

    /// <summary>
    /// 좌측/우측 Button 클릭시
    /// 위치 이동
    /// </summary>
    protected IEnumerator ActionMoveObject(Vector3 _pos) {
        // Moves the NGUI and tk2d containers over 0.5 s, both starting from the NGUI container's
        // start position, so the two stay in step.
        float startTime = Time.time;
        float endTime = 0.5f;
        Vector3 startPos = tranSlotCharacter.localPosition;
        while(true) {
            float time = Time.time - startTime;
            Define_Action.Position.Action(tranSlotCharacter, time, endTime, _pos, startPos);
            Define_Action.Position.Action (tk2dObj.tranSlotCharacter, time, endTime, _pos, startPos);
            if(time > endTime) {
                break;
            }
            yield return null;
        }
    }

    private void OnLeftClick() {
        // Clamped at the first page.
        int index = pageIndex - 1 < 0 ? 0 : pageIndex - 1;
        MoveObject(index);
    }

    private void OnRightClick() {
        // Clamped at the last page. Example: with pageCount 3 and pageIndex 2, the index stays 2
        // and MoveObject returns early.
        int index = pageIndex + 1 >= pageCount ? pageIndex : pageIndex + 1;
        MoveObject(index);
    }
}
