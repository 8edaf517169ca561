/*
 * Fills the serial-event layer with banners. It keeps the banner_list entries whose position is
 * serial_event and loads one ItemBanner page for every two entries. It then gathers the banner
 * slots of every page and binds the entries to them in order, activating each slot it fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SerialUI : SYLayer
{
    public ScrollUI scrollUI;

    public override void init()
    {
        base.init();

        SYEffectManager.Instance.pushEffect(Effect_Index.EffectBlack);

        scrollUI.Clear();

        ArrayList items = (ArrayList)SYGameInfoManager.Instance.getData("banner_list");
        ArrayList serialBannerList = new ArrayList();
        foreach(Dictionary<string,object> item in items)
        {
            string pos = item["position"].ToString();
            if(pos.Equals("serial_event"))
            {
                serialBannerList.Add(item);
            }
        }
        List<ItemSerialBanner> itemSerialBannerList = new List<ItemSerialBanner>();
        // Pages round up: 5 entries give 5/2 = 2, plus 1 for the remainder, so 3 pages; 0 entries
        // give no pages.
        int pageCount = serialBannerList.Count/2;
        pageCount = (serialBannerList.Count % 2 != 0) ? pageCount+1 : pageCount;

        for(int i =0; i<pageCount; i++)
        {
            GameObject get = SYResourceManager.loadAssetResourcesGameObject("ui_etc", "ItemBanner");
            scrollUI.AddDragItem(get);
            ItemSerialBannerList serialList = get.GetComponent<ItemSerialBannerList>();
            serialList.init();

            for(int j = 0; j<serialList.serialBannerList.Count; j++)
            {
                itemSerialBannerList.Add(serialList.serialBannerList[j]);
            }
        }
        // Entry i goes to slot i, so every page must hold at least two slots, or the index runs
        // past the list; unused slots keep their prefab state.
        if(itemSerialBannerList.Count != 0)
        {
            for(int i = 0; i<serialBannerList.Count; i++)
            {
                Dictionary<string,object> item = (Dictionary<string,object>)serialBannerList[i];
                itemSerialBannerList[i].gameObject.SetActive(true);
                itemSerialBannerList[i].SetBanner(item);
            }
        }
    }
}
