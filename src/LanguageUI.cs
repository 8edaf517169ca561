using UnityEngine;

/// <summary>
/// Language choice shown between the server choice and the logo. Each button sets the language,
/// sends it with the following requests and moves on to the logo.
/// </summary>
public class LanguageUI : SYLayer
{
	public override void init()
	{
	}

	public void btnKO()
	{
		done(GameConfig.ELanguageType.KO);
	}

	public void btnEN()
	{
		done(GameConfig.ELanguageType.EN);
	}

	public void btnJP()
	{
		done(GameConfig.ELanguageType.JP);
	}

	private void done(GameConfig.ELanguageType _language)
	{
		GameConfig.Language = (int)_language;
		// The "language" request parameter was set before this choice, so it is set again.
		SYMainManager.Instance.updateServerInfo();
		SYSceneManager.Instance.replaceLayer(Layer_Index.LogoUI);
	}
}
