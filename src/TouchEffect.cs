/*
 * On every touch release, loads the touch effect prefab at the touch point and destroys it after
 * effectDestroyTime seconds. Each touch has its own coroutine, so several effects can exist at
 * once.
 */
using UnityEngine;
using System.Collections;

public class TouchEffect : MonoBehaviour
{
	public tk2dCamera viewCamera;
	
	public float 	effectDestroyTime = 1.0f;
	public string 	effectName = "ETC_TOUCH_01";
	
	private string  effectPath = "prefab_first/";
	
	void Update ()
	{
		TouchUpdate();	
	}
	
	void TouchUpdate()
	{
		if( TouchDefine.GetTouchUp(0) )
		{
			Vector3 touchpos = TouchDefine.GetTouchPos(0);

			StartCoroutine( TouchEffectStart(touchpos) );
		}
		
	}
	
	IEnumerator TouchEffectStart(Vector3 _touchPos)
	{
		Vector3  touchPos = viewCamera.ScreenCamera.ScreenToWorldPoint( _touchPos );
		// The camera's local y is subtracted because the effect is placed in this transform's
		// local space.
		touchPos.y = touchPos.y - this.viewCamera.transform.localPosition.y;
		
		GameObject obj = Define.Load(effectPath + effectName, this.transform, touchPos, Vector3.one);
		yield return new WaitForSeconds(effectDestroyTime);
		DestroyImmediate(obj);
		
	}
	
	
}
