/*
 * Shows a floating battle number or a miss label under objNumber. Each character gets its own
 * tk2dSprite loaded from the ui_game asset, and every sprite is tracked in spriteNumberList.
 * SetDamage and SetMiss both clear earlier sprites first, lay out the new ones and start a
 * coroutine chain in which the group rises, waits and fades. The damage chain ends by destroying
 * this whole game object, while the miss chain only destroys its sprites. Each sprite goes through
 * SetTransform and then SetSprite, and SetSprite is what adds it to the list that the fades and
 * clearing walk.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.Detectors;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

public class BattleDamage : MonoBehaviour
{
	//================================================================
	// member
	//================================================================
	public GameObject objNumber;


	/// <summary>
	/// Horizontal step between digit sprites in objNumber's local units; SetDamage also uses it to
	/// centre the row.
	/// </summary>
	private float distance = 26f;
	//=================================================================
	// function
	//=================================================================
	private System.Collections.Generic.List< tk2dSprite > spriteNumberList = new System.Collections.Generic.List<tk2dSprite>();

	//================================================================
	// miss
	//================================================================
	public void SetMiss()
	{
		BattleDamageClear();
		// Clearing first empties the list, so the miss label becomes element 0, which ActionMiss
		// reads.
		GameObject objMiss = SYResourceManager.loadAssetResourcesGameObject( "ui_game" , "sprite_Damage");
		SetTransform( objMiss , Vector3.zero , objNumber.transform );
		SetSprite( objMiss , "TEXT_MISS" );
		

		StartCoroutine( ActionMiss() );
	}

	/// <summary>
	/// Raises objNumber with ActionY over 0.5 s using 80 and 0 as its offsets, pauses 0.2 s, then
	/// fades the label's alpha over 0.2 s and calls BattleDamageClear. Each loop applies one last
	/// step after passing its time limit before it breaks.
	/// </summary>
	protected IEnumerator ActionMiss()
	{
		float startTime = Time.time;
		float endAlphaTime = 0.2f;
		float delayTime = 0.2f;
		float endime = 0.5f;

		tk2dSprite miss = spriteNumberList[0];
		float poxY = 80f;

		while( true )
		{
			float time = Time.time - startTime;


			Define_Action.Position.ActionY( objNumber.transform , time , endime , poxY , 0f );
			
			if( time > endime )
			{
				break;
			}
			yield return null;
		}
		
		startTime = Time.time;
		while( true )
		{
			float time = Time.time - startTime;

			if( time > delayTime )
				break;
			
			yield return null;
		}

		startTime = Time.time;
		while( true )
		{
			float time = Time.time - startTime;
			
			miss.color = Define_Action.ColorAction.CommonActionA( miss.color , time , endAlphaTime , 0f , 1f );
			
			if( time > endAlphaTime )
				break;
			
			yield return null;
		}
		
		
		BattleDamageClear();
	}
	//================================================================
	// damage
	//================================================================
	/// <summary>
	/// damage color 와 숫자
	/// </summary>
	/// <param name="_fontType"></param>
	/// <param name="_damage"></param>
	public void SetDamage( eDamgeFontType _fontType , int _damage )
	{
		// Resets objNumber to its origin, which the centring offset below depends on; without it
		// each call would shift the row further left.
		BattleDamageClear();

		// 폰트 타입
		string fontTypeText = null;
		// eDamgeFontType.None leaves the prefix null, and concatenating null yields just the
		// character, such as "7".
		if( _fontType == eDamgeFontType.Black ){
			fontTypeText = "black_";
		}else if( _fontType == eDamgeFontType.Yellow )
		{
			fontTypeText = "yellow_";
		}
		else if( _fontType == eDamgeFontType.Blue ){
			fontTypeText = "blue_";
		}
		
		// 데미지 숫자
		string damageText = _damage.ToString();

		// 데미지 자릿수 만큼 스프라이트 생성
		int numberCount = damageText.Length;

		// One sprite per character of the number, named prefix plus that character; -12 with Black
		// asks for "black_-", "black_1" and "black_2".
		for( int j = 0 ; j < numberCount ; j ++ )
		{
			GameObject objDamage = SYResourceManager.loadAssetResourcesGameObject( "ui_game" , "sprite_Damage");
			Vector3 pos = new Vector3( j * distance , 0f , 0f );

			SetTransform( objDamage , pos , objNumber.transform );
			SetSprite( objDamage , fontTypeText + damageText[j] );

		}


		// 데미지 시작.
		// 중앙 정렬...
		float min = ( damageText.Length -1 ) * distance;
		

		// Shifts the row left by half its width to centre it: three digits sit at 0, 26 and 52,
		// min is 52, and the 26 offset moves them to -26, 0 and 26.
		Vector3 value = objNumber.transform.localPosition;
		
		value.x = value.x - ( min /2 );
		objNumber.transform.localPosition = value;

		StartCoroutine( ActionDamageMoveY() );
	}
	// y 무브.
	protected IEnumerator ActionDamageMoveY()
	{

		// The same 0.5 s rise as the miss label; ActionDamage then takes over the delay, the fade
		// and the destruction.
		float startTime = Time.time;
		float endime = 0.5f;
		float poxY = 80f;
		
		while( true )
		{
			float time = Time.time - startTime;
			
			
			Define_Action.Position.ActionY( objNumber.transform , time , endime , poxY , 0f );
			
			if( time > endime )
			{
				break;
			}
			yield return null;
		}

		StartCoroutine( ActionDamage() );
	}
	// 첫 숫자 x무브.
	protected IEnumerator ActionDamageMove( Transform _tran , int _index )
	{
		float startTime = Time.time;
		float endime = 0.1f;
		float poxY = 20f;

		// +1
		int index = _index;
		index ++;
		while( true )
		{
			float time = Time.time - startTime;

			if( _tran != null ){
				Define_Action.Position.ActionY( _tran , time , endime , poxY , 0f );
			}else{
				break;
			}

			if( time > endime )
			{
				break;
			}
			yield return null;
		}
		
		if( index < spriteNumberList.Count ){

			StartCoroutine( ActionDamageMove( spriteNumberList[index].transform , index ) );
		}
		
		startTime = Time.time;
		while( true )
		{
			float time = Time.time - startTime;


			
			if( _tran != null ){
				Define_Action.Position.ActionY( _tran , time , endime , 0f , poxY );
			}else{
				break;
			}
			
			
			
			
			if( time > endime )
			{
				break;
			}
			
			yield return null;
		}
		
		
		if( index >= spriteNumberList.Count ){
			
			StartCoroutine( ActionDamage() );
		}
	}

	/// <summary>
	/// Waits two back-to-back 0.2 s delays, about 0.4 s in all, then fades every sprite's alpha
	/// together over 0.2 s.
	/// </summary>
	protected IEnumerator ActionDamage()
	{
		float startTime = 0f;
		float endAlphaTime = 0.2f;
		float delayTime = 0.2f;


		startTime = Time.time;
		while( true )
		{
			float time = Time.time - startTime;
			
			if( time > delayTime )
				break;
			
			yield return null;
		}

		startTime = Time.time;
		while( true )
		{
			float time = Time.time - startTime;
			
			if( time > delayTime )
				break;
			
			yield return null;
		}

		
		startTime = Time.time;
		while( true )
		{
			float time = Time.time - startTime;
			
			
			for( int i = 0 ; i < spriteNumberList.Count ; i ++ )
			{
				spriteNumberList[i].color = Define_Action.ColorAction.CommonActionA( spriteNumberList[i].color , time , endAlphaTime , 0f , 1f );
			}
			
			if( time > endAlphaTime )
				break;
			
			yield return null;
		}
		 
		
		// Removes the whole object, sprites included, which ends the damage display.
		GameObject.DestroyImmediate( gameObject );
	}
	

	//================================================================
	// common
	//================================================================
	private void BattleDamageClear()
	{
		// Destroys every tracked sprite object and empties the list. The null check recreates the
		// list if it is missing, and objNumber then goes back to its local origin.
		if( spriteNumberList != null )
		{
			foreach( var obj in spriteNumberList )
			{
				GameObject.Destroy( obj.gameObject );
			}
			spriteNumberList.Clear();
		}
		
		if( spriteNumberList == null ){
			spriteNumberList = new System.Collections.Generic.List<tk2dSprite>();
		}
		
		objNumber.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Parents the sprite under _parent at _pos in local space, always with z -100 whatever _pos.z
	/// is.
	/// </summary>
	private void SetTransform( GameObject _obj , Vector3 _pos , Transform _parent )
	{
		_obj.transform.parent = _parent;
		_obj.transform.localPosition = new Vector3( _pos.x , _pos.y , -100f);
	}
	/// <summary>
	/// Assigns the named sprite, sizes it pixel-perfect and registers it; the object must carry a
	/// tk2dSprite component.
	/// </summary>
	private void SetSprite( GameObject _obj , string _spriteName )
	{
		tk2dSprite sprite = _obj.GetComponent<tk2dSprite>();
		
		sprite.SetSprite( _spriteName );
		sprite.MakePixelPerfect();
		
		spriteNumberList.Add( sprite );
	}

	public enum eDamgeFontType
	{
		None
		,Black
		,Blue
		,Yellow
	}
}
