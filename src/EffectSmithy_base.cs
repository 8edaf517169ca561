/*
 * Shared sequence for the smithy effects. ActionRemoveUI fades the main and top UI layers out over
 * 0.3 seconds. ActionGachaBg then fades in the configured backdrop, optionally waits, and calls
 * the virtual ActionStart, which subclasses can override to continue the sequence. The other
 * helpers provide sine and linear easing, a ring layout for source slots, effect loading from the
 * ui_smithy resources, and a move-then-show coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 대장간 공용 이펙트 스크립트
/// 
/// 강화, 진화, 교환
/// </summary>

public class EffectSmithy_base : SYLayer
{
	/// <summary>
	/// Backdrop settings set in the inspector: spriteShopBg1 tweens from starColor to targetColor
	/// over playColorTime, and delay with delayTime adds a pause afterwards.
	/// </summary>
	[Serializable]
	public class classShopBg {
		public GameObject objShopBg;
		public tk2dSprite spriteShopBg1;
		public tk2dSlicedSprite spriteShopBg2;
		public float playColorTime;
		public Color starColor;
		public Color targetColor;
		
		public bool delay;		// 연출 후 딜레이 여부
		public float delayTime;		// 연출 후 딜레이 타임
	}

	public classShopBg objUIRemove;

	#region 이펙트 연출

	// 창 넘김 이미지 연출
	protected IEnumerator ActionRemoveUI()
	{
		float startTime = Time.time;
		float playColorTime = 0.3f;

		UIPanel mainPanel = SYSceneManager.Instance.m_MainLayer.gameObject.GetComponent<UIPanel>();
		// 상위 레이어 
		UIPanel topPanel = SYSceneManager.Instance.m_TopLayer.gameObject.GetComponent<UIPanel>();

		while(true)
		{
			float time = Time.time - startTime;

			mainPanel.alpha = Action(time, playColorTime, 0f, 1f);
			topPanel.alpha = Action(time, playColorTime, 0f, 1f);

			// 연출 완료
			if(time > playColorTime)
			{
				mainPanel.alpha = 0f;
				topPanel.alpha = 0f;
				break;
			}
			yield return null;
		}

		// Continues the chain into the backdrop effect once both layers are hidden.
		StartCoroutine(ActionGachaBg(objUIRemove));
	}

	// 창 넘김 UI 끄기
	public void SetUIPanel( float _alpha )
	{
		UIPanel mainPanel = SYSceneManager.Instance.m_MainLayer.gameObject.GetComponent<UIPanel>();
		UIPanel topPanel = SYSceneManager.Instance.m_TopLayer.gameObject.GetComponent<UIPanel>();

		// Both layers are hidden at once, with no fade.
		mainPanel.alpha = 0f;
		topPanel.alpha = 0f;
	}

	// 사인 곡선 보간
	protected float Action(float _time, float _actionPlayTime, float _actionTarget, float _actionStar)
	{
		if (_time < _actionPlayTime)
		{
			// Eases out with a quarter sine: at half the time sin(0.785) is about 0.707, so a fade
			// from 1 to 0 stands at 0.293. From _actionPlayTime on, the exact target is returned.
			float playTime = Mathf.Sin(_time / _actionPlayTime * 1.57f);
			return ((_actionTarget - _actionStar) * playTime) + _actionStar;
		}
		return _actionTarget;
	}

	// 가차 방어막 효과 연출
	protected virtual IEnumerator ActionGachaBg(classShopBg _classShopBg)
	{
		_classShopBg.objShopBg.SetActive(true);	// 층이 높아서..

		_classShopBg.spriteShopBg1.color = _classShopBg.starColor;
		// The second sprite fades in from transparent to its own current color.
		Color	starColor	= _classShopBg.spriteShopBg2.color;
		starColor.a = 0f;
		Color targetColor = _classShopBg.spriteShopBg2.color;

		float startTime = Time.time;
		float playColorTime = _classShopBg.playColorTime;
		while(true)
		{
			float time = Time.time - startTime;
			
			_classShopBg.spriteShopBg1.color = Define_Action.ColorAction.CommonAction(time, playColorTime, _classShopBg.targetColor, _classShopBg.starColor);
			_classShopBg.spriteShopBg2.color = Define_Action.ColorAction.CommonAction(time, playColorTime, targetColor, starColor);

			// 연출 완료
			if(time > playColorTime)
				break;

			yield return null;
		}

		// 연출후 딜레이 체크
		if (_classShopBg.delay)
		{
			startTime = Time.time;
			while(true)
			{
				float time = Time.time - startTime;
				
				// 연출 완료
				if(time > _classShopBg.delayTime)
					break;
				
				yield return null;
			}
		}

		StartCoroutine(ActionStart());
	}

	// 장비 가차 진행
	protected virtual IEnumerator ActionStart()
	{
		yield return null;
	}

	// 주변 이미지 적용
	protected List<Vector3> GetSoureItemPos(int _itemCount) {
		// Places items evenly on a 250-unit circle, starting at the top and moving toward +x. For
		// 4 items: (0,250), (250,0), (0,-250), (-250,0). A count of 0 returns an empty list.
		float radius = 250f;
		
		List<Vector3> list = new List<Vector3>();
		
		for(int i=0; i<_itemCount; ++i)
		{
			float x	= radius * Mathf.Sin(Mathf.PI * 2f / _itemCount * i);
			float y	= radius * Mathf.Cos(Mathf.PI * 2f / _itemCount * i);
			
			list.Add(new Vector3(x, y, 0f));
		}
		
		return list;
	}
	protected GameObject SlotEffectLoad( Transform _rran, string _name)
	{
		// The loaded object is parented to _rran and reset to its origin at unit scale; callers
		// destroy it when done.
		GameObject lightObj = SYResourceManager.loadAssetResourcesGameObject( "ui_smithy", _name );
		lightObj.transform.parent = _rran;
		Vector3 localPosition = Vector3.zero;
		lightObj.transform.localPosition = localPosition;
		lightObj.transform.localScale = Vector3.one;
		
		return lightObj;
	}
	protected float ActionExp(float _time, float _actionPlayTime, float _actionTarget, float _actionStar)
	{
		if (_time < _actionPlayTime)
		{
			// Linear: going from start 0.2 to target 0.5 over 1 second, 0.5 seconds gives 0.35.
			float playTime = _time / _actionPlayTime;
			float resultValue = ((_actionTarget - _actionStar) * playTime) + _actionStar; 
			return resultValue;
		}
		return _actionTarget;
	}

	// 결과창 연출.
	protected IEnumerator ActionResultInfo(Transform _moveObj, GameObject _info, float _tesultTime, Vector3 _movePos)
	{
		float startTime = Time.time;
		Vector3 startPos = _moveObj.transform.localPosition;
		while(true)
		{
			float time = Time.time - startTime;
			
			Define_Action.Position.Action(_moveObj, time, _tesultTime, _movePos, startPos);
			
			// 연출 완료
			if(time > _tesultTime)
			{
				// _info is shown only after the move finishes.
				_info.gameObject.SetActive(true);
				break;
			}
			yield return null;
		}
	}
	#endregion
}
