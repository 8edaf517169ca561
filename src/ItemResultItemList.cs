/*
 * Scroll list item type that adds only an empty constructor to ScrollUIItem.
 */
using UnityEngine;

public class ItemResultItemList : ScrollUIItem
{
	public ItemResultItemList()
	{
	}
}
