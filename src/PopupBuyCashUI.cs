/*
 * Cash shop popup. init shows the user's cash, raises two child panels above the popup, picks the
 * BUY_DIAMOND rows from the cost list and adds one ItemStore entry per row. A purchase sends
 * cost_buy_cash with the row index and, on success, stores the new cash and refreshes the label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class PopupBuyCashUI : SYLayer_Popup
{
    public ScrollUI scrollUI;
    /// <summary>
    /// Holds the filtered cost_list rows between SetInfo and SetScrollItem.
    /// </summary>
    private ArrayList arrayBuyCash = new ArrayList();

    public UIPanel panel;
    public UIPanel panel2;
    public UILabel labelUserCash;
    
    public override void init()
    {
        base.init();
        scrollUI.Clear();
        // The format adds thousands separators and keeps a single zero: 1234567 shows as 1,234,567
        // and 0 as 0.
        labelUserCash.text = SYGameDataManager.Instance.getUserCash().ToString("###,##0");
        // The child panels sit 10 and 20 above the popup's own depth, so with depth 100 they draw
        // at 110 and 120.
        panel.depth = this.GetComponent<UIPanel>().depth + 10;
        panel2.depth = panel.depth + 10;
        SetInfo();
        SetScrollItem();
    }
    
    private void SetInfo()
    {
        scrollUI.Clear();
        
        ArrayList costList = (ArrayList)SYGameInfoManager.Instance.getData("cost_list");

        foreach (object _obj in costList)
        {
            Dictionary<string, object> _tableData = (Dictionary<string, object>)_obj;
            string _category = SYDefine.convertObjectToString(_tableData, "category");
            if (_category.Equals("BUY_DIAMOND"))
            {
                arrayBuyCash.Add(_obj);
            }
        }
    }

    private void SetScrollItem()
    {   
        scrollUI.Clear();

        foreach (object _obj in arrayBuyCash)
        {
            Dictionary<string, object> _info = (Dictionary<string, object>)_obj;
            LoadItem(_info);
        }
    }

    /// <summary>
    /// Runs every frame, so cash changed by any other code shows without waiting for a reply.
    /// </summary>
    public void Update()
    {
        labelUserCash.text = SYGameDataManager.Instance.getUserCash().ToString("###,##0");
    }

    void LoadItem(Dictionary<string, object> _info)
    {

        GameObject objectButton = SYResourceManager.loadAssetResourcesGameObject("ui_etc", "ItemStore");

        scrollUI.AddDragItem(objectButton);
        ItemStore _item = objectButton.GetComponent<ItemStore>();
        // The popup's GameObject is passed in as the entry's target.
        _item.init(_info, this.gameObject);
    }
    
	private void OnBuyCashClick(int _index)
	{
		WebObject webObject = new WebObject();
		webObject.WebEvent += resultBuyCash;
		webObject.setParam("command","cost_buy_cash");
		webObject.setParam("idx", _index);
		WebConnector.Instance.request(webObject);
	}
	
    public void resultBuyCash( Dictionary<string,object> result )
    {
		int state = int.Parse((string)result["state"]);
		if(state == (int)COST_RESULT_ERROR.OK)
		{
			SYGameDataManager.Instance.setUserInfo("cash",result["cash"].ToString());

            if (result.ContainsKey("cash_gift"))
            {
                SYGameDataManager.Instance.setUserInfo("cash_gift", result["cash_gift"].ToString());
            }
			labelUserCash.text = SYGameDataManager.Instance.getUserCash().ToString("###,##0");
		}
        
    }

}
