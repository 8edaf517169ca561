using UnityEngine;

/// <summary>
/// Friends screen (Layer_Index.Friends), opened from the menu's invitation button.
/// </summary>
public class FriendsUI : SYLayer
{
}
