/*
 * Login screen that fills the ID field from the ID saved in PlayerPrefs and, on a valid OK, saves
 * the entered ID, hands it to SYMainManager and starts the account check.
 */
using UnityEngine;

public class PopupLoginUI : SYLayer 
{

	public UIInput inputEmail;
	private string userId;

	/// <summary>
	/// Skips the write for an empty ID so that an already saved one is kept.
	/// </summary>
	public void SaveUserId()
	{
		if(userId.Length != 0)
		{
			PlayerPrefs.SetString("userId", userId);
		}
	}

	public void LoadUserId()
	{
		// PlayerPrefs returns an empty string when no ID is stored.
		userId = PlayerPrefs.GetString("userId");
	}

	public override void init()
	{
        LoadUserId();

		if(userId != null && userId.Length != 0)
		{
			inputEmail.value = userId;
		}
		else
		{
			inputEmail.value = string.Empty;
		}
	}

	private void OnOkClick()
	{		
		if(inputEmail.value.Length != 0)
		{
			userId = inputEmail.value;
            // Accepts 4 to 20 characters, as the message text says.
            if (userId != null && userId.Length >= 4 && userId.Length <= 20)
            {
                SaveUserId();
                SYMainManager.Instance.userid = userId;
                SYGameDataManager.Instance.accountCheck();
            }
            else {
                SYPopupManager.Instance.pushErrorPopup("4자 이상 20자 이하의 문자만 입력 가능합니다. ");
            }
            
		}
		else 
		{
			SYPopupManager.Instance.pushErrorPopup("ID를 입력 하세요. ");
		}	
	}
	
}
