using UnityEngine;

/// <summary>
/// Terms of use, shown over the first loading screen until they are agreed to once. Agreeing saves
/// "Terms_of_Use" so the popup is not shown again on later launches.
/// </summary>
public class TermsUI : SYLayer_Popup
{
	public override void OnOkClick()
	{
		if (action)
			return;

		PlayerPrefs.SetString("Terms_of_Use", "Y");
		PlayerPrefs.Save();

		base.OnOkClick();
	}
}
