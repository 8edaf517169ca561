/*
 * Pointer helpers: raycasts for UI and physics hits at the pointer, touch phase checks by index,
 * and the pointer position, which only index 0 has and which comes from the mouse.
 */
using UnityEngine;
using SimpleJSON;

public class TouchDefine
{
	public TouchDefine()
	{

	}


	/// <summary>
	/// A hit on a collider named "button_Revert" or "button_Ok" counts as no hit; any other
	/// collider under the pointer returns true.
	/// </summary>
	public static bool CheckNguiPick()
	{
		RaycastHit hit;
		hit = new RaycastHit();
		UICamera.Raycast( TouchDefine.GetTouchPos( 0 ), out hit );

		if ( hit.collider != null ) {
			if ( hit.collider.name.CompareTo( "button_Revert" ) == 0 ) {
				return false;
			}

			if ( hit.collider.name.CompareTo( "button_Ok" ) == 0 ) {
				return false;
			}
		}

		return hit.collider == null ? false : true;
	}

	public static bool CheckUICameraPick()
	{
		Ray ray = UICamera.currentCamera.ScreenPointToRay( TouchDefine.GetTouchPos( 0 ) );
		RaycastHit hit;
		
		return Physics.Raycast( ray, out hit );
	}


	/// <summary>
	/// Indices beyond the current touch count give false instead of throwing.
	/// </summary>
	public static bool GetTouchDown( int _index )
	{
		if ( Input.touchCount > _index ) {
			return Input.GetTouch( _index ).phase == TouchPhase.Began;	
		}
		
		return false;
	}
	
	public static bool GetTouchUp( int _index )
	{
		if ( Input.touchCount > _index ) {
			return Input.GetTouch( _index ).phase == TouchPhase.Ended;	
		}
		
		return false;
	}
	
	public static Vector3 GetTouchPos( int _index )
	{
		if ( _index == 0 ) {
			return Input.mousePosition;
		}

		return Vector3.zero;
	}

	public static Vector3 GetMousePos()
	{
		return Input.mousePosition;
	}
}
