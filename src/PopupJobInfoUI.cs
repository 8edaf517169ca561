/*
 * Shows a job's details, which weapons it can use and the character's projected stats under it. It
 * can also ask the server to switch the character to that job. The caller passes "jobInfo",
 * "characterInfo", "targetObj" and "button" ("Y" shows the change button). A successful change
 * updates the character and equipment data, then sends "Reload" to targetObj. The popup closes
 * after every reply.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupJobInfoUI : SYLayer_Popup
{
    /// <summary>
    /// Inspector-serializable group of widgets for one stat row. SetStatus fills the label of each
    /// of the first nine rows.
    /// </summary>
    [System.Serializable]
    public class GroupJobStatus
    {
        public UILabel labelStatus;
        public UISprite spriteStatus;
        public GameObject objStatus;
    }

    /// <summary>
    /// Inspector-serializable set of the job icon texture and one sprite per weapon type. Usable
    /// types are shown in full color and the rest are greyed out.
    /// </summary>
    [System.Serializable]
    public class GroupJobIcon
    {
        public UITexture textureonIcon;
        public UISprite sprite1SDIcon;
        public UISprite spriteSLDIcon;
        public UISprite spriteDGRIcon;
        public UISprite sprite2SDIcon;
        public UISprite spriteAXEIcon;
        public UISprite spriteSTFIcon;
        public UISprite spriteSPRIcon;
        public UISprite spriteBOWIcon;
    }

    public UILabel labelTitle;
    public UILabel labelJobName;
    public UILabel labelJobLevel;
    public UILabel labelRANK;
    public UISlider progressBarExp;
    public UILabel labelJobexp;
    public UIScaleButton buttonChange;
    public List<GroupJobStatus> jobStatus = new List<GroupJobStatus>();
    public GroupJobIcon jobIcon;

    public ScrollUI scrollUI;

    private JobUIInfo jobInfo;
    private CharacterUIInfo characterInfo;
    private GameObject targetObj;

    public override void init(Dictionary<string, object> _dic)
    {
        base.init();
        jobInfo = (JobUIInfo)_dic["jobInfo"];
        characterInfo = (CharacterUIInfo)_dic["characterInfo"];
        buttonChange.gameObject.SetActive(_dic["button"].ToString() == "Y" ? true : false);
        targetObj = (GameObject)_dic["targetObj"];
        labelRANK.text = Define.GetSYServerText(2821, jobInfo.jobGrade.ToString());

        labelJobName.text = jobInfo.jobName;
        string levelText = Define.GetSYServerText(2822, jobInfo.jobLevel.ToString(), jobInfo.jobLevelMax.ToString());
        jobIcon.textureonIcon.mainTexture = DefineIcon.GetJobIconName_x250(jobInfo.jobId);

        labelJobLevel.text = levelText;
        // The bar shows job level against its cap, not exp. For example, level 5 of 20 gives 0.25,
        // shown as "25%".
        progressBarExp.value = (float)jobInfo.jobLevel / (float)jobInfo.jobLevelMax;
        labelJobexp.text = (progressBarExp.value * 100).ToString("N0") + "%";
        labelTitle.text = Define.GetSYServerText(2835);
        // Each weapon flag is parsed from mountableInfo. Only the value 1 counts as usable, and
        // any other number greys out the icon at half brightness.
        int sword = int.Parse(jobInfo.mountableInfo["1sword"].ToString());
        int pole = int.Parse(jobInfo.mountableInfo["2sword"].ToString());
        int dagger = int.Parse(jobInfo.mountableInfo["dagger"].ToString());
        int axe = int.Parse(jobInfo.mountableInfo["axe"].ToString());
        int bow = int.Parse(jobInfo.mountableInfo["bow"].ToString());
        int stuff = int.Parse(jobInfo.mountableInfo["staff"].ToString());
        int shield = int.Parse(jobInfo.mountableInfo["shield"].ToString());
        int spear = int.Parse(jobInfo.mountableInfo["spear"].ToString());

        jobIcon.sprite1SDIcon.color = sword == 1 ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1);
        jobIcon.sprite2SDIcon.color = pole == 1 ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1);
        jobIcon.spriteDGRIcon.color = dagger == 1 ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1);
        jobIcon.spriteAXEIcon.color = axe == 1 ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1);
        jobIcon.spriteBOWIcon.color = bow == 1 ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1);
        jobIcon.spriteSTFIcon.color = stuff == 1 ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1);
        jobIcon.spriteSLDIcon.color = shield == 1 ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1);
        jobIcon.spriteSPRIcon.color = spear == 1 ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1);

        // The scroll is emptied before one ItemJobItemInfo prefab is added for each entry in the
        // job's skills. Without this, reopening the popup would stack the old rows.
        scrollUI.Clear();
        foreach (var item in jobInfo.skillDic)
        {
            GameObject obj = SYResourceManager.loadAssetResourcesGameObject("popup", "ItemJobItemInfo");
            scrollUI.AddDragItem(obj);
            ItemJobItemInfo info = obj.GetComponent<ItemJobItemInfo>();
            info.init(item.Value.ToString());
        }

        SetStatus();
    }

    /// <summary>
    /// Projects the character's stats under the shown job. Each current stat is divided by the
    /// current job's "stat_multiple" factor and then multiplied by the shown job's factor. For
    /// example, STR 60 with a current factor of 1.2 gives 50, and a factor of 1.5 then gives 75.
    /// Attack is STR times 10 and defense is VIT times 10. jobStatus needs at least nine rows, in
    /// the order attack, defense, HP, STR, VIT, INT, MND, DEX, SPD.
    /// </summary>
    private void SetStatus()
    {
        // The divisor factors come from the character's current jobId, not from the job being
        // viewed.
        Dictionary<string, object> jobinfo = SYGameInfoManager.Instance.getInfoByJobID("job_list", characterInfo.jobId);
        Dictionary<string, object> dic = (Dictionary<string, object>)jobinfo["stat_multiple"];

        float HPTmep = characterInfo.status.HP / float.Parse(dic["hp"].ToString());
        float STRTmep = characterInfo.status.STR / float.Parse(dic["str"].ToString());
        float VITTmep = characterInfo.status.VIT / float.Parse(dic["vit"].ToString());
        float INTTmep = characterInfo.status.INT / float.Parse(dic["int"].ToString());
        float MNDTmep = characterInfo.status.MND / float.Parse(dic["mnd"].ToString());
        float DEXTmep = characterInfo.status.DEX / float.Parse(dic["dex"].ToString());
        float SPDTmep = characterInfo.status.SPD / float.Parse(dic["spd"].ToString());

        HPTmep *= float.Parse(jobInfo.statDic["hp"].ToString());
        STRTmep *= float.Parse(jobInfo.statDic["str"].ToString());
        VITTmep *= float.Parse(jobInfo.statDic["vit"].ToString());
        INTTmep *= float.Parse(jobInfo.statDic["int"].ToString());
        MNDTmep *= float.Parse(jobInfo.statDic["mnd"].ToString());
        DEXTmep *= float.Parse(jobInfo.statDic["dex"].ToString());
        SPDTmep *= float.Parse(jobInfo.statDic["spd"].ToString());

        float AttTemp = STRTmep * 10;
        float DEFTemp = VITTmep * 10;
        jobStatus[0].labelStatus.text = AttTemp.ToString("N0");
        jobStatus[1].labelStatus.text = DEFTemp.ToString("N0");
        jobStatus[2].labelStatus.text = HPTmep.ToString("N0");
        jobStatus[3].labelStatus.text = STRTmep.ToString("N0");
        jobStatus[4].labelStatus.text = VITTmep.ToString("N0");
        jobStatus[5].labelStatus.text = INTTmep.ToString("N0");
        jobStatus[6].labelStatus.text = MNDTmep.ToString("N0");
        jobStatus[7].labelStatus.text = DEXTmep.ToString("N0");
        jobStatus[8].labelStatus.text = SPDTmep.ToString("N0");
    }

    private void OnChangeClick()
    {
        // The request sends the character's index and the viewed job's id. The reply goes to
        // resultItemsInfo.
        WebObject web = new WebObject();
        web.WebEvent += new WebObject.WebDelegate(resultItemsInfo);
        web.setParam("command", "character_job_change");
        web.setParam("character_idx", characterInfo.index.ToString());
        web.setParam("job", jobInfo.jobId);
        WebConnector.Instance.request(web);
    }

    private void resultItemsInfo(Dictionary<string, object> result)
    {
        int state = int.Parse((string)result["state"]);

        if (state == (int)SYDefine.eRESULT.OK)
        {
            // On success, the character data is replaced from the "result" entry.
            Dictionary<string, object> dicResult = (Dictionary<string, object>)result["result"];

            SYGameDataManager.Instance.CharacterInfo.setCharacterData(dicResult);

            // A job change can also change the mounted equipment. When the reply includes
            // "mount_info", the equipment for the character id given there is refreshed from it.
            if (result.ContainsKey("mount_info"))
            {
                Dictionary<string, object> dicMountInfo = (Dictionary<string, object>)result["mount_info"];

                string characterId = dicMountInfo["character_id"].ToString();
                SYGameDataManager.Instance.CharacterInfo.EquipInfo.setEquip(characterId, dicMountInfo);
            }

            targetObj.SendMessage("Reload", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            // 비정상
        }

        // The popup closes after every reply, whatever its state.
        OnCancelClick();
    }
}
