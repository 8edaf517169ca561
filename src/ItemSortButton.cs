/*
 * One entry in a sort menu: an init overload fills the label and stores the sort values, a click
 * hands this button's GameObject to the target through OnSlortClick, and the receiver reads the
 * values back through the getters.
 */
using UnityEngine;

public class ItemSortButton : ScrollUIItem 
{
	public UILabel labelButtonText;
	private GameObject targetObject;
	private SYSortUtility.SortType sortType;
	private bool isHigh;

	private int guildSortType;

	private int textNum;

    private string text;
	
	/// <summary>
	/// Used for item sorting and leaves guildSortType at its default, while the two int overloads
	/// below leave sortType and isHigh untouched.
	/// </summary>
	public void init( GameObject _targetObject , int _textNum , SYSortUtility.SortType _sortType , bool _isHigh)
	{
		targetObject = _targetObject;
		textNum = _textNum;
		labelButtonText.text = Define.GetSYServerText(_textNum);
		sortType = _sortType;
		isHigh = _isHigh;
	}

	public void init(GameObject _targetObject, int _textNum, int _sortType)
	{
		targetObject = _targetObject;
		guildSortType = _sortType;
		textNum = _textNum;

		labelButtonText.text = Define.GetSYServerText(_textNum);
	}

    /// <summary>
    /// Shows the given string as is, so textNum keeps whatever it held before.
    /// </summary>
    public void init(GameObject _targetObject, string _text, int _sortType)
    {
        targetObject = _targetObject;
        guildSortType = _sortType;
        text = _text;

        labelButtonText.text = _text;
    }
	

	void OnClick()
	{
		targetObject.SendMessage("OnSlortClick",this.gameObject,SendMessageOptions.DontRequireReceiver);

	}
	
	public SYSortUtility.SortType GetSortType()
	{
		return sortType;
	}
	
	public bool GetisHigh()
	{
		return isHigh;
	}

	public int GetTextNum() 
	{
		return textNum;
	}

	public int GetGuildSortType()
	{
		return guildSortType;
	}
}
