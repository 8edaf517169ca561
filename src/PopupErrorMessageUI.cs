/*
 * Error message popup that hands its data straight to the base popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupErrorMessageUI : SYLayer_Popup
{
    public override void init(Dictionary<string, object> _dic)
    {
        base.init(_dic);
    }
}
