/*
 * Fills the UILabel once at Start with the text_list entry for m_Text_Idx after newline
 * conversion; an index of 0 or a missing entry leaves the label unchanged.
 */
using UnityEngine;

public class SYServerText : MonoBehaviour
{
	public string fontColor;
	
	public int							m_Text_Idx;
	
	// Use this for initialization
	void Start ()
	{
		if( m_Text_Idx != 0 && SYGameInfoManager.Instance.getInfoByKey("text_list", m_Text_Idx.ToString()) != null)
		{
			string text = SYGameInfoManager.Instance.getInfoByKey("text_list", m_Text_Idx.ToString()).ToString();
			text = SYDefine.convertStringNewLine(text);
		
			
			// Only a six-character fontColor adds a [color] prefix.
			if(fontColor.Length == 6)
				text = "["+fontColor+"]" +text;
			
			UILabel label = GetComponent<UILabel>();
			label.text = text;
		}
	}
}
