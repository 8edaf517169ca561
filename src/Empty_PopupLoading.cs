/*
 * Loading popup layer with a loading-bar sprite field; its init override does nothing.
 */
using UnityEngine;

public class Empty_PopupLoading : SYLayer
{
    public UISprite spriteLoadingBar;

    public override void init()
    {

    }
}
