/*
 * Sizes chat bubbles to their text: a null message hides its side, otherwise the bubble grows past
 * a minimum by however much the label exceeds its own minimum.
 */
using UnityEngine;

public class ItemTalkBox : ScrollUIItem
{
	public UISprite spriteTalkboxMe;
	public UILabel labelMessageMe;
	public GameObject objTalkMe;

	public UISprite spriteTalkboxHe;
	public UILabel labelMessageHe;
	public GameObject objTalkHe;

	public BoxCollider boxCollider;

	int textMinWidthSize = 34;
	int textMinHeightSize = 60;

	int talkBoxMinWidthSize = 119;
	int talkBoxMinHeightSize = 76;

	public void init(string _meMessage , string _heMessage)
	{
		if (_meMessage == null)
		{
			objTalkMe.SetActive(false);
		}
		else
		{
			SstMessage(_meMessage, labelMessageMe, spriteTalkboxMe);
		}

		if (_heMessage == null)
		{
			objTalkHe.SetActive(false);
		}
		else
		{
			SstMessage(_heMessage, labelMessageHe, spriteTalkboxHe);
		}
	}

	public void SstMessage(string _text, UILabel _label, UISprite _sprite)
	{
		_label.text = _text;

		if (_label.width > textMinWidthSize)
		{
			// E.g. label width 100 is 66 over the minimum, so the bubble is 185 wide; width 20
			// keeps it at 119.
			int add_width = _label.width - textMinWidthSize;
			_sprite.width = add_width + talkBoxMinWidthSize;
		}
		else
		{
			_sprite.width = talkBoxMinWidthSize;
		}
		
		if (_label.height > textMinHeightSize)
		{
			int add_height = _label.height - textMinHeightSize;
			_sprite.height = add_height + talkBoxMinHeightSize;
		}
		else
		{
			_sprite.height = talkBoxMinHeightSize;
		}

		Vector3 temp = boxCollider.size;
		// Bubble height plus 4; when both messages are set, the second call's bubble decides it.
		temp.y = _sprite.height + 4;
		boxCollider.size = temp;
	}
}
