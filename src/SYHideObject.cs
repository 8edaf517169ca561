/*
 * On start, deactivates every object in the inspector-filled list when the game info manager's
 * promotion-code hiding flag is set.
 */
using UnityEngine;

public class SYHideObject : MonoBehaviour {

	// Use this for initialization
    public System.Collections.Generic.List<GameObject> hideObjects;
	void Start () {
        if(SYGameInfoManager.Instance.IsHidePromotionCode)
        {
            foreach (GameObject obj in hideObjects)
            {
                obj.SetActive(false);
            }
        }
	}
}
