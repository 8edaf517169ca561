/// <summary>
/// Friend list categories: None 0, then Following, Followers, Search and Message as 1 to 4.
/// </summary>
public enum eFriendsType
{	
	None = 0,
	Following,
	Followers,
	Search,
	Message,
}
