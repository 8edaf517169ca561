/*
 * Shows one page of up to nine idiom labels and reports clicks on them. AddText fills the labels
 * in order. Each OnIdiomNClick handler sends the matching stored text as an "OnIdiomClick" message
 * to the GameObject passed to init. Call init before any click.
 */
using UnityEngine;
using System.Collections.Generic;



public class ItemPageIdiom : PageDragUIItem
{
	public BoxCollider boxColl;

	private GameObject obj;
	public List<UILabel> labelList = new List<UILabel>();

	private List<string> textList = new List<string>();

	public void init(GameObject _obj)
	{
		boxColl.enabled = false;
		obj = _obj;
		boxColl.enabled = true;
	}
	public void AddText(string _text)
	{
		textList.Add (_text);
		// The nth call writes the nth label: the third call fills labelList[2]. labelList needs at
		// least as many entries as there are AddText calls.
		labelList [textList.Count - 1].text = textList [textList.Count - 1];
	}

	void OnIdiom1Click()
	{
		// Handler N reads textList[N-1], so it needs at least N earlier AddText calls.
		obj.SendMessage("OnIdiomClick", textList[0], SendMessageOptions.DontRequireReceiver);
	}
	void OnIdiom2Click()
	{
		obj.SendMessage("OnIdiomClick", textList[1], SendMessageOptions.DontRequireReceiver);
	}
	void OnIdiom3Click()
	{
		obj.SendMessage("OnIdiomClick", textList[2], SendMessageOptions.DontRequireReceiver);
	}
	void OnIdiom4Click()
	{
		obj.SendMessage("OnIdiomClick", textList[3], SendMessageOptions.DontRequireReceiver);
	}
	void OnIdiom5Click()
	{
		obj.SendMessage("OnIdiomClick", textList[4], SendMessageOptions.DontRequireReceiver);
	}
	void OnIdiom6Click()
	{
		obj.SendMessage("OnIdiomClick", textList[5], SendMessageOptions.DontRequireReceiver);
	}
	void OnIdiom7Click()
	{
		obj.SendMessage("OnIdiomClick", textList[6], SendMessageOptions.DontRequireReceiver);
	}
	void OnIdiom8Click()
	{
		obj.SendMessage("OnIdiomClick", textList[7], SendMessageOptions.DontRequireReceiver);
	}
	void OnIdiom9Click()
	{
		obj.SendMessage("OnIdiomClick", textList[8], SendMessageOptions.DontRequireReceiver);
	}
}
