/*
 * On click, sends OnStopAllCoroutinesClick to the GameObject passed in as tk2dObjBottom without
 * requiring a receiver, then disables its own collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectSmithy : SYLayer
{
    public GameObject objEffectSmithy;
    public BoxCollider clllider;




    public override void init(Dictionary<string, object> _dic)
    {

        objEffectSmithy = (GameObject)_dic["tk2dObjBottom"];

    }

    private void OnClick(){
        objEffectSmithy.SendMessage("OnStopAllCoroutinesClick", SendMessageOptions.DontRequireReceiver);
        clllider.enabled = false;
    }


}
