/*
 * Stateless tweening helpers that move a value from a start to a target over a play time, driven
 * by an elapsed time the caller advances each frame. Each call works out the fraction of play time
 * passed and applies the interpolated value to a sprite size, transform scale, position, rotation
 * or sprite color. It returns true while running. Once _time reaches _actionPlayTime it writes the
 * exact target and returns false, so a caller can keep calling until false. The float, sprite-size
 * and color versions ease out along a quarter sine wave; scale, position and rotation interpolate
 * linearly.
 */
using UnityEngine;

public struct Define_Action {
	/// <summary>
	/// Approximates π/2, so Sin(fraction * halfPI) climbs fast from 0 and slows near 1. At fraction
	/// 1 it is just under 1, which is why each method writes the exact target once time runs out.
	/// </summary>
	public const float halfPI = 1.57f;

	/// <summary>
	/// Returns the eased value without side effects. With _time 0.5, play time 1, target 10 and
	/// start 0, Sin(0.785) ≈ 0.707 gives about 7.07. With play time 0 and _time 0 the test fails,
	/// and the target returns with no division.
	/// </summary>
	public static float ActionFloat(float _time,float _actionPlayTime , float _actionTarget , float _actionStar){
		if( _time < _actionPlayTime ){
			float persent = Mathf.Sin(_time / _actionPlayTime * halfPI);
			return persent * ( _actionTarget - _actionStar) + _actionStar;
		}
		return _actionTarget;
	}

#region SptieAction
	public class SptieAction {


		/// <summary>
		/// Eases the sprite width while the height stays _y. The int cast truncates, so 100 to 200
		/// at half time computes 170.7 and sets 170.
		/// </summary>
		public static bool ActionX( UISprite _sprtie, float _time,float _actionPlayTime , int _actionTargetX , int _actionStartX ,int _y){
			if( _time < _actionPlayTime ){
				float persent = Mathf.Sin(_time / _actionPlayTime * halfPI);
				float setNum = persent * ( _actionTargetX - _actionStartX) + _actionStartX;
				_sprtie.SetDimensions((int)setNum, _y);
				return true;
			}
			_sprtie.SetDimensions(_actionTargetX, _y);
			return false;
		}

		/// <summary>
		/// Same as ActionX with the axes swapped: the height eases and the width stays _x.
		/// </summary>
		public static bool ActionY( UISprite _sprtie, float _time,float _actionPlayTime , int _actionTargetY , int _actionStartY ,int _x){
			if( _time < _actionPlayTime ){
				float persent = Mathf.Sin(_time / _actionPlayTime * halfPI);
				float setNum = persent * ( _actionTargetY - _actionStartY) + _actionStartY;
				_sprtie.SetDimensions(_x,(int)setNum);
				return true;
			}
			_sprtie.SetDimensions(_x,  _actionTargetY);
			return false;
		}
	}
#endregion

#region Scale Action
	public class Scale {

		/// <summary>
		/// Copies the current y and z into both vectors so only x changes; the other axes keep
		/// whatever values they hold at each call.
		/// </summary>
		public static bool ActionX( Transform _tran, float _time,float _actionPlayTime , float _actionTargetScaleX , float _actionStartScaleX){
			Vector3 _actionTargetScale = new Vector3(_actionTargetScaleX , _tran.localScale.y , _tran.localScale.z ) ;
			Vector3 _actionStartScale  =  new Vector3(_actionStartScaleX , _tran.localScale.y , _tran.localScale.z ) ;

			return  Action( _tran,_time, _actionPlayTime, _actionTargetScale, _actionStartScale);
		}

		
		public static bool ActionY( Transform _tran, float _time,float _actionPlayTime , float _actionTargetScaleY , float _actionStartScaleY){
			Vector3 _actionTargetScale = new Vector3(_tran.localScale.x, _actionTargetScaleY , _tran.localScale.z   ) ;
			Vector3 _actionStartScale  =  new Vector3(_tran.localScale.x , _actionStartScaleY , _tran.localScale.z   ) ;
			
			return  Action( _tran,_time, _actionPlayTime, _actionTargetScale, _actionStartScale);
		}
		public static bool ActionZ( Transform _tran, float _time,float _actionPlayTime , float _actionTargetScaleZ , float _actionStartScaleZ){
			Vector3 _actionTargetScale = new Vector3(_tran.localScale.x , _tran.localScale.y ,  _actionTargetScaleZ ) ;
			Vector3 _actionStartScale  =  new Vector3(_tran.localScale.x , _tran.localScale.y , _actionStartScaleZ ) ;
			
			return  Action( _tran,_time, _actionPlayTime, _actionTargetScale, _actionStartScale);
		}

		/// <summary>
		/// Linear, not sine-eased: start 1, target 2 and _time 0.25 of a 1-second play time give
		/// 1.25. The transform is written on every call, including the final snap to target.
		/// </summary>
		public static bool Action( Transform _tran, float _time,float _actionPlayTime , Vector3 _actionTargetScale , Vector3 _actionStartScale){
			Vector3 actionScale = _tran.localScale;
			if( _time < _actionPlayTime ){
				float persent = _time / _actionPlayTime;
				actionScale = persent * ( _actionTargetScale - _actionStartScale) + _actionStartScale;
				_tran.localScale = actionScale;
				return true;
			}
			actionScale = _actionTargetScale;
			_tran.localScale = actionScale;
			return false;
		}
	}
#endregion

#region Poisition Action
	public class Position {

		public static bool ActionX( Transform _tran, float _time,float _actionPlayTime , float _actionTargetPositionX , float _actionStartPositionX){
			Vector3 _actionTargetScale = new Vector3(_actionTargetPositionX , _tran.localPosition.y , _tran.localPosition.z ) ;
			Vector3 _actionStartScale  =  new Vector3(_actionStartPositionX , _tran.localPosition.y , _tran.localPosition.z ) ;
			
			return  Action( _tran,_time, _actionPlayTime, _actionTargetScale, _actionStartScale);
		}
		
		
		public static bool ActionY( Transform _tran, float _time,float _actionPlayTime , float _actionTargetPositionY , float _actionStartPositionY){
			Vector3 _actionTargetScale = new Vector3(_tran.localPosition.x, _actionTargetPositionY , _tran.localPosition.z   ) ;
			Vector3 _actionStartScale  =  new Vector3(_tran.localPosition.x , _actionStartPositionY , _tran.localPosition.z   ) ;
			
			return  Action( _tran,_time, _actionPlayTime, _actionTargetScale, _actionStartScale);
		}
		public static bool ActionZ( Transform _tran, float _time,float _actionPlayTime , float _actionTargetPositionZ , float _actionStartPositionZ){
			Vector3 _actionTargetScale = new Vector3(_tran.localPosition.x , _tran.localPosition.y ,  _actionTargetPositionZ ) ;
			Vector3 _actionStartScale  =  new Vector3(_tran.localPosition.x , _tran.localPosition.y , _actionStartPositionZ ) ;
			
			return  Action( _tran,_time, _actionPlayTime, _actionTargetScale, _actionStartScale);
		}

		/// <summary>
		/// Same linear rule as Scale.Action, applied to localPosition; the per-axis wrappers above
		/// keep the other two coordinates at their current values.
		/// </summary>
		public static bool Action( Transform _tran, float _time,float _actionPlayTime , Vector3 _actionTargetPosition , Vector3 _actionStarPosition){
			Vector3 actionPosition = _tran.localPosition;
			if( _time < _actionPlayTime ){
				float persent = _time / _actionPlayTime;
				actionPosition = persent * ( _actionTargetPosition - _actionStarPosition) + _actionStarPosition;
				_tran.localPosition = actionPosition;
				return true;
			}
			actionPosition = _actionTargetPosition;
			_tran.localPosition = actionPosition;
			return false;
		}
	}
#endregion
	#region Rotation Action
	public class Rotation {
		
		
		/// <summary>
		/// Rotates about Vector3.back, so a given angle turns the object the opposite way from the
		/// same angle about Vector3.forward.
		/// </summary>
		public static bool ActionForward( Transform _tran, float _time,float _actionPlayTime , float _actionTargetRotation , float _actionStarRotation){
			return  Action( _tran,_time, _actionPlayTime, _actionTargetRotation, _actionStarRotation ,Vector3.back);
		}
		
		/// <summary>
		/// Angles are degrees for Quaternion.AngleAxis, interpolated linearly, so 0 to 90 at half
		/// time sets 45. The whole localRotation is replaced, so rotation about any other axis is
		/// lost.
		/// </summary>
		public static bool Action( Transform _tran, float _time,float _actionPlayTime , float _actionTargetRotation , float _actionStarRotation , Vector3 _axis ){
			if( _time < _actionPlayTime ){
				float persent = _time / _actionPlayTime;
				float actionRotation = persent * ( _actionTargetRotation - _actionStarRotation) + _actionStarRotation;
				_tran.transform.localRotation = Quaternion.AngleAxis(actionRotation,_axis);
				return true;
			}
			float actionFinishRotation = _actionTargetRotation;
			_tran.transform.localRotation = Quaternion.AngleAxis(actionFinishRotation, _axis);
			return false;
		}
	}
	#endregion

	#region Color Action
	public class ColorAction {
		
		/// <summary>
		/// Only red changes; green, blue and alpha are read from the sprite at each call and kept.
		/// </summary>
		public static bool ActionR( UISprite _sprite, float _time,float _actionPlayTime , float _actionTargetColorR , float _actionStartColorR){
			Color _actionTargetColor = new Color(_actionTargetColorR , _sprite.color.g , _sprite.color.b , _sprite.color.a  ) ;
			Color _actionStartColor  =  new Color(  _actionStartColorR , _sprite.color.g , _sprite.color.b , _sprite.color.a   ) ;

			return  Action( _sprite,_time, _actionPlayTime, _actionTargetColor, _actionStartColor);
		}
		
		
		public static bool ActionG( UISprite _sprite, float _time,float _actionPlayTime , float _actionTargetColorG , float _actionStartColorG){
			Color _actionTargetColor = new Color(_sprite.color.r , _actionTargetColorG   , _sprite.color.b , _sprite.color.a) ;
			Color _actionStartColor  =  new Color(_sprite.color.r , _actionStartColorG , _sprite.color.b , _sprite.color.a) ;
			
			return  Action( _sprite,_time, _actionPlayTime, _actionTargetColor, _actionStartColor);
		}
		public static bool ActionB( UISprite _sprite, float _time,float _actionPlayTime , float _actionTargetColorB , float _actionStartColorB){
			Color _actionTargetColor = new Color(_sprite.color.r , _sprite.color.g , _actionTargetColorB , _sprite.color.a ) ;
			Color _actionStartColor  =  new Color(_sprite.color.r , _sprite.color.g , _actionStartColorB , _sprite.color.a ) ;
			
			return  Action( _sprite,_time, _actionPlayTime, _actionTargetColor, _actionStartColor);
		}
		public static bool ActionA( UISprite _sprite, float _time,float _actionPlayTime , float _actionTargetColorA , float _actionStartColorA){
			Color _actionTargetColor = new Color(_sprite.color.r , _sprite.color.g , _sprite.color.b  ,  _actionTargetColorA) ;
			Color _actionStartColor  =  new Color(_sprite.color.r , _sprite.color.g , _sprite.color.b    ,_actionStartColorA) ;
			
			return  Action( _sprite,_time, _actionPlayTime, _actionTargetColor, _actionStartColor);
		}
		
		/// <summary>
		/// Unity Color arithmetic works per channel, so all four channels ease together with the
		/// same sine fraction. Alpha from 0 to 1 at half time gives about 0.707.
		/// </summary>
		public static bool Action( UISprite _sprite, float _time,float _actionPlayTime , Color _actionTargetColor , Color _actionStarColor){
			Color  actionColor = _sprite.color;
			if( _time < _actionPlayTime ){
				float persent = Mathf.Sin(_time / _actionPlayTime * halfPI);
				actionColor = persent * ( _actionTargetColor - _actionStarColor) + _actionStarColor;
				_sprite.color = actionColor;
				return true;
			}
			actionColor = _actionTargetColor;
			_sprite.color = actionColor;
			return false;
		}

		/// <summary>
		/// Color のアクションをするには使わない事 
		/// </summary>
		public static Color CommonActionA(Color _color, float _time,float _actionPlayTime , float _actionTargetColorA , float _actionStartColorA){
			// Takes RGB from _color so only alpha differs between start and target. The eased
			// color is returned without touching any sprite.
			Color _actionTargetColor = new Color(_color.r , _color.g , _color.b  ,  _actionTargetColorA) ;
			Color _actionStartColor  =  new Color(_color.r , _color.g , _color.b    ,_actionStartColorA) ;
			
			return  CommonAction( _time, _actionPlayTime, _actionTargetColor, _actionStartColor);
		}
		
		/// <summary>
		/// Color のアクションをするには使わない事 
		/// </summary>
		public static Color CommonAction( float _time,float _actionPlayTime , Color _actionTargetColor , Color _actionStarColor){
			// Both branches replace the white starting value. The result is only returned, so the
			// caller must apply it.
			Color  actionColor = Color.white;
			if( _time < _actionPlayTime ){
				float persent = Mathf.Sin(_time / _actionPlayTime * halfPI);
				actionColor = persent * ( _actionTargetColor - _actionStarColor) + _actionStarColor;
			}else{
				actionColor = _actionTargetColor;
			}
			return actionColor;
		}
	}
	#endregion
}
