/*
 * Server selection layer. Each button stores one GameConfig.eServerType in GameConfig.ServerType,
 * and done then refreshes server info and replaces this layer with LanguageUI.
 */
using UnityEngine;


public class ChoiceServerUI : SYLayer
{
    /// <summary>
    /// Needs no setup; all behaviour sits in the button handlers.
    /// </summary>
    public override void init()
    {
    }
    /// <summary>
    /// 버튼 함수 
    /// </summary>
    public void btnDev()
    {
        GameConfig.ServerType = GameConfig.eServerType.DevServer;
        done();
    }
    public void btnTest()
    {
        GameConfig.ServerType = GameConfig.eServerType.TestServer;
        done();
    }
    public void btnReal()
    {
        GameConfig.ServerType = GameConfig.eServerType.RealServer;
        done();
    }
    public void btnReal_1()
    {
        GameConfig.ServerType = GameConfig.eServerType.RealServer_1;
        done();
    }
    public void btnReal_2()
    {
        GameConfig.ServerType = GameConfig.eServerType.RealServer_2;
        done();
    }

    /// <summary>
    /// 단축 함수 
    /// </summary>
    private void done()
    {
        // Runs only after a handler has set ServerType, so the update sees the new choice before
        // the layer switch.
        SYMainManager.Instance.updateServerInfo();
        SYSceneManager.Instance.replaceLayer(Layer_Index.LanguageUI);
    }
}
