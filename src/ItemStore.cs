/*
 * One diamond-package row in the store list. init reads index, need_value and get_value, then
 * shows the amount gained in the title and the cost in the info label. The OK click passes index
 * to SYMainManager.buyItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemStore : ScrollUIItem 
{

    public UILabel labelTitle;
    public UILabel labelInfo;
    int cost;
    int buyValue;
    GameObject clickRecvTarget;

    public void init(Dictionary<string, object> _info, GameObject _clickRecvTarget )
    {
        clickRecvTarget = _clickRecvTarget;
        index = SYDefine.convertObjectToInt(_info, "index");
        cost = SYDefine.convertObjectToInt(_info,"need_value");
        buyValue = SYDefine.convertObjectToInt(_info,"get_value");
        labelTitle.text = Define.GetSYServerText(50606) + " " + Define.GetSYServerText(50607,buyValue.ToString("###,##0"));
        labelInfo.text = cost.ToString("###,##0");
    }

    void OnOkClick( )
    {
        SYMainManager.Instance.buyItem( index );
    }
}
