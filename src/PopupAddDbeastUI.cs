/*
 * Announces a newly added dbeast. The id comes in under "info" and is matched against the
 * "raid_boss_list" game data to get its icon and name. The OK button moves to the inventory layer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupAddDbeastUI : SYLayer_Popup
{
    public UITexture textureIcon;
    public UILabel labelDbeastId;
    public UILabel labelText;

    public override void init(Dictionary<string, object> _dic)
    {
        base.init(_dic);
        string dbeastId = _dic["info"].ToString();
        // The matched entry supplies "monster_id" for the 250-pixel icon texture and "name" for
        // the label.
        Dictionary<string, object> dbeastInfo = GetDbeastInfo(dbeastId);

        textureIcon.mainTexture = DefineIcon.GetdbeastIcon_x250(dbeastInfo["monster_id"].ToString());
        labelDbeastId.text = dbeastInfo["name"].ToString();
    }

    /// <summary>
    /// A linear scan of the raid boss list that returns the first entry whose "dbeast_id",
    /// converted to a string, equals the given id. It returns null if no entry matches.
    /// </summary>
    private Dictionary<string, object> GetDbeastInfo(string _bossId)
    {
        ArrayList arrInfo = (ArrayList)SYGameInfoManager.Instance.getData("raid_boss_list");

        foreach (var item in arrInfo)
        {
            Dictionary<string, object> dInfo = SYDefine.convertObjectToDictionary(item);
            string dbeastId = SYDefine.convertObjectToString(dInfo["dbeast_id"]);

            if (dbeastId.Equals(_bossId))
            {
                return dInfo;
            }
        }
        return null;
    }

    public override void OnOkClick()
    {
        base.SceneNext(Layer_Index.Inven);
    }
}
