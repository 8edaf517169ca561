/*
 * Static lookups by character id: the texture comes from the "common" asset group, and the name is
 * the player's nickname only when the id matches story value "first_character", otherwise null.
 */
using UnityEngine;

public class Defien_Character
{
	public static Texture GetCharaImg(string _charaId)
    {
		return SYResourceManager.loadAssetTexture("common", _charaId);
	}

	public static string GetCharacrerName(string _charaId)
    {
		string charaID = SYGameDataManager.Instance.getStoryValue("first_character");
		if(charaID.Equals(_charaId))
        {
			// 게임상 넣은 닉네임이 있다면 
			var userInfo = SYGameDataManager.Instance.getUserInfo();
			string nickName = SYDefine.convertObjectToString(userInfo, "nickname");
			return nickName;
		}
		return null;
	}
}
