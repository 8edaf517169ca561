/*
 * Runs a tutorial popup that shows a newly drawn equipment item, then plays a short scripted
 * dialogue before it opens the Info scene. init fills the item widgets from the passed
 * EquipUIInfo. It also takes the portrait from a non-leader character and the dialogue ids from
 * the leader, and it shows an opening line chosen by rarity. Each OnClick moves index through the
 * three lines in textIndexList: it first fades the result panel, then shakes the portrait, and at
 * the end pushes the Info layer. textOn is set when a line starts and cleared by the text box's
 * FinishEvent, and while it is set, clicks are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupEquipGachaTutorial : SYLayer_Popup {
	
    public UIPanel panelInfo;           // 장비뽑기 결과창
    public UITexture spriteChara;      // 캐릭터 이미지

    public EquipSlotUIInfo equipUI;
    public SYTextBox textBox;

    public UILabel labelName;          // 장비 이름
    public UISprite spriteEquipType;   // 장비 타입 아이콘
    public UILabel labelEquipType;     // 장비 타입 텍스트

    private EquipUIInfo equipInfo;

    private bool textOn;
    private int index = 0;
    private string leaderId;
    /// <summary>
    /// These dialogue ids are shown on clicks 0 to 2. init overwrites them when the leader matches
    /// a case, and otherwise these defaults stay.
    /// </summary>
    private int[] textIndexList = { 75001, 75101, 75201 };

    public override void init(Dictionary<string, object> _dic) {
        base.init();

        // The dictionary must hold an EquipUIInfo under this key, or the lookup or the cast
        // throws.
        equipInfo = (EquipUIInfo)_dic["EquipUIInfo"];

        // 장비 슬롯
        equipUI.SetEquipItem(equipInfo, false);

        // 장비 이름
        labelName.text = equipInfo.itemName;

        // 장비 타입 아이콘
        spriteEquipType.spriteName = DefineIcon.GetEquipTypeIcon(equipInfo.itemType);
        spriteEquipType.MakePixelPerfect();

        // 장비 타입 이름
        labelEquipType.text = DefineItem.GetEquipTypeText(equipInfo.itemType);

        //캐릭터 이미지
        ArrayList characterList = SYGameDataManager.Instance.CharacterInfo.getCharacterList();
        // These are the opening-line ids by rarity. They stay 0 if no leader id matches a case
        // below.
        int textHigh = 0;
        int textMiddle = 0;
        int textLow = 0;
        foreach(object data in characterList) {
            Dictionary<string, object> charaDic = SYDefine.convertObjectToDictionary(data);
            
            int leader = SYDefine.convertObjectToInt(charaDic, "leader");
            // An entry whose leader is 0 sets the portrait, so with several such entries the last
            // one in the list wins.
            if (leader == 0) {
                string charaId = SYDefine.convertObjectToString(charaDic, "character_id");

                spriteChara.mainTexture = Defien_Character.GetCharaImg(charaId);
                spriteChara.MakePixelPerfect();

            } else {
                leaderId = SYDefine.convertObjectToString(charaDic, "character_id");
                switch(leaderId) {
                    case "CHARA0001":
                        textIndexList[0] = 75001;
                        textIndexList[1] = 75101;
                        textIndexList[2] = 75201;
                        textLow = 74901;
                        textMiddle = 74902;
                        textHigh = 74903;
                        break;

                    case "CHARA0002":
                        textIndexList[0] = 75002;
                        textIndexList[1] = 75102;
                        textIndexList[2] = 75202;
                        textLow = 74904;
                        textMiddle = 74905;
                        textHigh = 74906;
                        break;

                    case "CHARA0003":
                        textIndexList[0] = 75003;
                        textIndexList[1] = 75103;
                        textIndexList[2] = 75203;
                        textLow = 74907;
                        textMiddle = 74908;
                        textHigh = 74909;
                        break;

                    case "CHARA0004":
                        textIndexList[0] = 75004;
                        textIndexList[1] = 75104;
                        textIndexList[2] = 75204;
                        textLow = 74910;
                        textMiddle = 74911;
                        textHigh = 74912;
                        break;
                }
            }
        }

        // The handler is subscribed before the first setText, so the opening line's finish event
        // clears textOn.
        textBox.FinishEvent += this.finishTextBox;

        // 장비 등급별 첫 대사
        if (equipInfo.rarity == 41) {
            textBox.setText(Define.GetSYServerText(textHigh));
        } else if (equipInfo.rarity >= 31) {
            textBox.setText(Define.GetSYServerText(textMiddle));
        } else {
            textBox.setText(Define.GetSYServerText(textLow));
        }
        textOn = true;
    }

    public void finishTextBox(SYTextBox textbox) {
        textOn = false;
    }

    void OnClick() {
        // 텍스트 출력중이면 리턴
        if (textOn) return;

        if (index == 0) {
            textOn = true;
            StartCoroutine(ActionInfo());
            textBox.setText(Define.GetSYServerText(textIndexList[index++]));
        } else if (index == 1) {
            textOn = true;
            // index is advanced inside the coroutine after the shake, so textOn stays true until
            // then and extra clicks are ignored.
            StartCoroutine(ActionCharaInfo());
        } else if (index < textIndexList.Length) {
            textOn = true;
            textBox.setText(Define.GetSYServerText(textIndexList[index++]));
        } else {
            // The Info layer receives the leader id and the same EquipUIInfo, and OnOkClick is
            // called before the scene push.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("CharacterId", leaderId);
            dic.Add("EquipUIInfo", equipInfo);

            OnOkClick();
            SYLoadingManager.Instance.runLoadingPushSceneWithDictionary(Layer_Index.Info, dic);
        }
    }

    /// <summary>
    /// Moves the portrait by up to 2 units on x and y every frame for about 0.3 s. It then restores
    /// the saved position and shows the next line.
    /// </summary>
    IEnumerator ActionCharaInfo() {
        float startTime = Time.time;
        float playColorTime = 0.3f;

        Vector3 pos = spriteChara.transform.localPosition;

        while (true) {
            float time = Time.time - startTime;

            Vector3 randomPos = new Vector3();
            randomPos.x = Random.Range(pos.x - 2f, pos.x + 2f);
            randomPos.y = Random.Range(pos.y - 2f, pos.y + 2f);
            spriteChara.transform.localPosition = randomPos;

            if (time > playColorTime) {
                spriteChara.transform.localPosition = pos;

                if (index < textIndexList.Length) {
                    textBox.setText(Define.GetSYServerText(textIndexList[index++]));
                }

                break;
            }

            yield return null;
        }
    }




    IEnumerator ActionInfo() {
        float startTime = Time.time;
        float playColorTime = 0.3f;

        while (true) {
            float time = Time.time - startTime;

            // With a target of 0 and a start of 1, the panel fades out as alpha = 1 -
            // sin(t/0.3*1.57). For example, at t = 0.15 the alpha is about 0.29.
            panelInfo.alpha = Action(time, playColorTime, 0f, 1f);

            if (time > playColorTime) {
                break;
            }

            yield return null;
        }
    }
    /// <summary>
    /// Eases from _actionStar toward _actionTarget along a quarter sine wave (1.57 ≈ π/2), so the
    /// change is fast at first and slows near the end. At or after _actionPlayTime it returns the
    /// target exactly.
    /// </summary>
    float Action(float _time, float _actionPlayTime, float _actionTarget, float _actionStar) {
        if (_time < _actionPlayTime) {
            float gap = Mathf.Sin((_time / _actionPlayTime) * 1.57f);

            return gap * (_actionTarget - _actionStar) + _actionStar;

        } else {
            return _actionTarget;
        }
    }

}
