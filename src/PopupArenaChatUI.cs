/*
 * Fetches the idiom list from the web server, builds one ItemPageIdiom page per page number and
 * copies a clicked idiom into the chat input. init clears the pages, hides the popup at zero scale
 * and sends the request. base.init runs only after a successful reply has been turned into pages.
 */
using UnityEngine;
using System.Collections;

using Sfs2X.Entities;

using System.Collections.Generic;

public class PopupArenaChatUI : SYLayer_Popup
{
	public UILabel labelPage;
	public UITextList textListPlayerChat;
	public UIInput  inputText;

	public PageDragUI pageDragUI;

	private List<IdiomInfo> idiomInfoList;

	/// <summary>
	/// One idiom entry, with fields read by key from one element of the reply's "info" array.
	/// </summary>
	public class IdiomInfo
	{
		public int index;
		public int page;
		public int num;
		public string text;
		
		public IdiomInfo(Dictionary<string,object> _info)
		{
			index = SYDefine.convertObjectToInt (_info, "index");
			page = SYDefine.convertObjectToInt (_info, "page");
			num = SYDefine.convertObjectToInt (_info, "num");
			text = SYDefine.convertObjectToString (_info, "text");
		}
	}

	public override void init ()
	{
		pageDragUI.Clear ();
		transform.localScale = Vector3.zero;
		requestIdiomInfo ();
	}

	public void requestIdiomInfo()
	{
		WebObject obj = new WebObject();
		obj.WebEvent += new WebObject.WebDelegate (result);
		obj.setParam( "command","idiom_list");
		WebConnector.Instance.request(obj);
	}

	public void result(Dictionary<string,object> result)
	{
		int state = int.Parse((string)result["state"]);
		if(state == (int)SYDefine.eRESULT.OK)
		{
			System.Collections.ArrayList infoList = SYDefine.convertObjectToArray(result,"info");
			idiomInfoList = new List<IdiomInfo>();
			foreach(object obj in infoList)
			{
				Dictionary<string,object> info = SYDefine.convertObjectToDictionary(obj);
				idiomInfoList.Add(new IdiomInfo(info));
			}
			int pageIndex = 0;
			ItemPageIdiom itemPageIdiom = null;
			for(int i = 0; i < idiomInfoList.Count; i++)
			{
				// A new page starts only when an entry's page is higher than any seen so far.
				// Pages 1,1,2 give two pages, with two texts on the first. Entries with page 0 or
				// less before the first page are dropped. A lower page number later goes onto the
				// current page.
				if(pageIndex < idiomInfoList[i].page)
				{
					pageIndex = idiomInfoList[i].page;
					GameObject g = SYResourceManager.loadAssetResourcesGameObject("popup", "ItemPageIdiom");
					pageDragUI.AddDragItem(g);
					itemPageIdiom = g.GetComponent<ItemPageIdiom>();
					// Passing this popup's GameObject makes the page's OnIdiomClick messages
					// arrive at the handler below.
					itemPageIdiom.init(gameObject);
				}
				if(itemPageIdiom != null)
					itemPageIdiom.AddText(idiomInfoList[i].text);
			}
			base.init ();
		}
	}

	void OnIdiomClick(string _text)
	{
		inputText.value = _text;
	}

	void OnSendMessageClick()
	{
		if (inputText.value.Length == 0)
			return;
	}
}
