/*
 * Gives each serial banner the parent scroll UI and hides every banner until it is shown later.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSerialBannerList : ScrollUIItem
{
	public List<ItemSerialBanner> serialBannerList = new List<ItemSerialBanner>();
	

	public void init()
	{
		for (int i = 0; i < serialBannerList.Count; i++)
		{
			serialBannerList[i].init(parentScrollUI);
			serialBannerList[i].gameObject.SetActive(false);
		}
	}
}
