/*
 * Fills one guild chat row with a shortened sender name, the message, and the largest whole unit
 * of time elapsed since a timestamp string.
 */
using UnityEngine;

public class ItemGuildCaht : ScrollUIItem
{
	public UILabel labelPlayerName;	
	public UILabel labelText;		
	public UILabel labelDay;
	public BoxCollider collider;

	public void init(string _name , string _text , string _day )
	{					
		// Names of 8 or more characters keep their first 6 plus "..." ("Alexander" gives
		// "Alexan..."); shorter names show whole.
		labelPlayerName.text = _name.Length >= 8 ? _name.Substring(0,6) + "..." : _name;
		labelText.text = _text;

		float dayTimestamp = float.Parse(_day);
		int time = (int)dayTimestamp;
		
		System.DateTime date = DefineTime.Timestamp2DateTime(time);
		int nowTime = DefineTime.GetTimestamp();
		
		int getTime = nowTime - time;
		
		Vector3 tempSize = collider.size;
		tempSize.y = labelText.height;
		collider.size = tempSize;



		
		int sec = getTime % 60;
		int min = getTime / 60 % 60;
		int hour = getTime / 60 / 60 % 24;
		int day = getTime / 60 / 60 / 24;
		
		// Only the largest nonzero unit is shown: 90061 seconds gives day 1, 3599 gives 59
		// minutes, and under 60 seconds shows 0 minutes.
		if (day > 0)
		{
			labelDay.text = Define.GetSYServerText(31406, day.ToString() );
		}
		else if (hour > 0)
		{
			labelDay.text = Define.GetSYServerText (31407, hour.ToString() );
		}
		else 
		{
			labelDay.text = Define.GetSYServerText (31408, min.ToString() );
		}
	}
}
