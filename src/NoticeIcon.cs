/*
 * Loops a squash-and-stretch scale on this transform, each phase lasting endTime seconds and
 * easing between Vector3.one and a wide or tall scale.
 */
using UnityEngine;


public class NoticeIcon : MonoBehaviour 
{
	float startTime;
	float endTime = 0.2f;
	Vector3 scaleY = new Vector3 (0.7f,1.3f);
	Vector3 scaleX = new Vector3 (1.3f,0.7f);
	int  action = 1;

	void Start () 
	{
		startTime = Time.time;
	}
	

	void Update () 
	{
		float nowTime = Time.time - startTime ;

		if( action == 1)
		{
			Define_Action.Scale.Action(transform,nowTime,endTime,scaleX,Vector3.one);
		}
		else if( action == 2)
		{		
			Define_Action.Scale.Action(transform,nowTime,endTime,Vector3.one,scaleX);
		}
		else if( action == 3)
		{
			Define_Action.Scale.Action(transform,nowTime,endTime,scaleY,Vector3.one);
		}		
		else if( action == 4)
		{
			Define_Action.Scale.Action(transform,nowTime,endTime,Vector3.one,scaleY);
		}
		
		if( nowTime > endTime )
		{
			startTime = Time.time;
			// Phase 5 has no branch, so it holds the last scale for one period before wrapping to
			// 1.
			action = action+1 > 5 ? 1 : action +1 ;
		}
	}
}
