/*
 * Builds paged slots for the player's characters, four per page, in two parallel layers: UI pages
 * under tranPage, and tk2d pages with spine models under tk2dObj's page transform. init takes the
 * tk2d layer from the "tk2dObj" dictionary entry and builds all pages at once. The left and right
 * handlers clamp a page index, then slide both layers together to that page over half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Smithy_JobEnchantSelect : MonoBehaviour
{
    public Transform tranPage;

    /// <summary>
    /// Slots per page, and also the stride that maps a slot to a character index.
    /// </summary>
    int scrollCountWidth = 4;   //한줄에 몇개?
    /// <summary>
    /// Horizontal spacing between pages: page i sits at x = 860 * i, and viewing it moves both
    /// layers to x = -860 * i.
    /// </summary>
    float scrollWidth = 860f;  //스크롤 간격 (페이지 폭)
    int pageCount;
    int pageIndex;

    public List<ItemCharacterInfo> m_characterList = new List<ItemCharacterInfo>();

    public SmithyUI_tk2d tk2dObj;

    public void init(Dictionary<string, object> _dic)
    {
        // Throws if "tk2dObj" is missing or is not a GameObject. SetLoadCharaSlot needs this
        // layer's tranPage.
        tk2dObj = ((GameObject)_dic["tk2dObj"]).GetComponent<SmithyUI_tk2d>();

        SetLoadCharaSlot();
    }

    public void SetLoadCharaSlot()
    {
        ArrayList characterList = SYGameDataManager.Instance.CharacterInfo.getCharacterList();
        List<CharacterUIInfo> characterInfoList = new List<CharacterUIInfo>();

        foreach (var data in characterList)
        {
            Dictionary<string, object> UserData = (Dictionary<string, object>)data;
            characterInfoList.Add(new CharacterUIInfo(UserData));
        }

        // Rounds the page count up: 10 characters give 10 / 4 = 2 full pages plus 1 for the
        // remainder, so 3. Eight characters give exactly 2, and none give 0.
        int pageCnt = (characterList.Count % scrollCountWidth == 0 ? 0 : 1) + characterList.Count / scrollCountWidth;
        pageCount = pageCnt;

        for (int i = 0; i < pageCnt; i++)
        {
            GameObject obj = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "ItemCharacterInfoList", tranPage);
            GameObject tk2dChracter = SYResourceManager.loadAssetResourcesGameObject("ui_smithy", "ItemCharacterInfoList_tk2d", tk2dObj.tranPage);
            Vector3 pos = new Vector3(scrollWidth * i, 0, 0);
            obj.transform.localPosition = pos;
            tk2dChracter.transform.localPosition = pos;

            ItemCharacterInfoList item = obj.GetComponent<ItemCharacterInfoList>();
            ItemCharacterInfoList_tk2d tk2dItem = tk2dChracter.GetComponent<ItemCharacterInfoList_tk2d>();

            for (int j = 0; j < item.charaList.Count; j++)
            {
                // Slot j of page i shows character i * 4 + j. On page 2 with 10 characters, slots
                // 0 and 1 get characters 8 and 9, and slots 2 and 3 (indexes 10 and 11) are hidden
                // in both layers.
                int index = i * scrollCountWidth + j;
                if (index < characterList.Count)
                {
                    GameObject unit = SYResourceManager.loadAssetResourcesGameObject("spine_character", "CHARACTER");
                
                    // The spine model is parented into the tk2d slot and reset to the origin at
                    // unit scale; the UI slot is then linked to it.
                    unit.transform.parent = tk2dItem.objList[j].transform;
                    unit.transform.localPosition = Vector3.zero;
                    unit.transform.localScale = Vector3.one;

                    tk2dItem.characterList[j] = unit.GetComponent<SYUserScript>();
                    tk2dItem.characterList[j].initUI(characterInfoList[index].id, characterInfoList[index].jobId, characterInfoList[index].level, SYGameDataManager.Instance.CharacterInfo);

                    item.charaList[j].SetCharacterInfo(characterInfoList[index], tk2dItem.characterList[j]);
                }
                else
                {
                    item.charaList[j].gameObject.SetActive(false);
                    tk2dItem.objList[j].SetActive(false);
                }
            }
        }
    }

    void OnArrangeClick()
    {
        SYSceneManager.Instance.pushLayer(Layer_Index.Position);
    }

    void MoveObject(int _index)
    {
        // Ignored when that page is already shown, so no coroutine starts.
        if (pageIndex == _index)
        {
            return;
        }

        pageIndex = _index;
        Vector3 pos = Vector3.zero;
        pos.x = -(scrollWidth * pageIndex);

        StartCoroutine(ActionMoveObject(pos));
    }

    protected IEnumerator ActionMoveObject(Vector3 _pos)
    {
        float startTime = Time.time;
        float endTime = 0.5f; //끝나는타임
        // Both layers animate from the UI page's start position, so they stay aligned only as long
        // as they are always moved together.
        Vector3 startPos = this.tranPage.localPosition;

        while (true)
        {
            float time = (Time.time - startTime);

            Define_Action.Position.Action(tranPage, time, endTime, _pos, startPos);
            Define_Action.Position.Action(tk2dObj.tranPage, time, endTime, _pos, startPos);

            // The check comes after the Action calls, so one last step, with time past 0.5
            // seconds, is applied before the loop ends.
            if (time > endTime)
                break;

            yield return null;
        }
    }

    void OnLeftClick()
    {
        // Clamped at page 0: from page 0 the index stays 0, and MoveObject returns early.
        int index = pageIndex - 1 < 0 ? 0 : pageIndex - 1;
        MoveObject(index);
    }

    void OnRightClick()
    {
        // Clamped at the last page: with 3 pages, from page 2 the index stays 2.
        int index = pageIndex + 1 > pageCount - 1 ? pageCount - 1 : pageIndex + 1;
        MoveObject(index);
    }
}
