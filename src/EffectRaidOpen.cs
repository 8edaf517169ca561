/*
 * Runs the raid opening reveal. init reads monster_id and name from the dictionary to set both
 * icons and the name label. The black sprite fades one way, then back. The panel alpha then rises
 * in two sine-eased steps while the second icon fades and scales in alongside. Next the name
 * stretches open with a light effect, close is set and objTTS is shown; OnClick does nothing until
 * close is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectRaidOpen : SYLayer {
	public UIPanel panelInfo;

	public UISprite spriteBlack;

	public GameObject objDbasetName;

	public UILabel labelDbasetName;

	public GameObject objTTS;

	public UITexture textureIcon;

	public UITexture textureIcon1;

	public UISprite spriteEffectLight;

	private bool close;

	/// <summary>
	/// This default is replaced by the dictionary name in init.
	/// </summary>
	private string dbasetName = "피닉스";

	public override void init(Dictionary<string, object> _dic) {
		base.init();
		objDbasetName.SetActive(false);
		spriteEffectLight.gameObject.SetActive(false);
		StartCoroutine(Action());
		
		textureIcon.mainTexture = DefineIcon.GetdbeastIcon_x250(_dic["monster_id"].ToString());
		textureIcon1.mainTexture = DefineIcon.GetdbeastIcon_x250(_dic["monster_id"].ToString());
		dbasetName = _dic["name"].ToString();
		labelDbasetName.text = dbasetName;
	}


	protected IEnumerator Action() {
		float startTime = Time.time;
		float endTime = 0.2f;
		while (true) {
			float time = Time.time - startTime;

			if (!Define_Action.ColorAction.ActionA(spriteBlack, time, endTime, 1f, 0f)) {
				break;
			}

			yield return null;
		}


		startTime = Time.time;
		while (true) {
			float time = Time.time - startTime;

			if (!Define_Action.ColorAction.ActionA(spriteBlack, time, endTime, 0f, 1f)) {
				break;
			}

			yield return null;
		}

		StartCoroutine(ActionUIOn());
	}

	private IEnumerator ActionUIOn() {
		float startTime = Time.time;
		float playColorTime = 0.25f;
		while (true) {
			float time = Time.time - startTime;

			// The panel rises from alpha 0 to 0.5 over 0.25 seconds, then from 0.5 to 1 while the
			// icon animation runs at the same time.
			panelInfo.alpha = Action(time, playColorTime, 0.5f, 0f);
			if (time > playColorTime) {
				break;
			}

			yield return null;
		}

		// ActionIcon runs concurrently with the second half of the panel fade.
		StartCoroutine(ActionIcon());

		startTime = Time.time;
		while (true) {
			float time = Time.time - startTime;

			panelInfo.alpha = Action(time, playColorTime, 1f, 0.5f);

			if (time > playColorTime) {
				break;
			}

			yield return null;
		}
	}

	private IEnumerator ActionIcon() {
		float startTime = Time.time;
		float playColorTime = 0.3f;
		while (true) {
			float time = Time.time - startTime;

			textureIcon1.alpha = Action(time, playColorTime, 0f, 1f);

			Define_Action.Scale.Action(textureIcon1.transform, time, playColorTime, new Vector3(2f, 2f, 1), Vector3.one);
			if (time > playColorTime) {
				break;
			}

			yield return null;
		}

		objDbasetName.SetActive(true);
		startTime = Time.time;
		spriteEffectLight.gameObject.SetActive(true);
		while (true) {
			float time = Time.time - startTime;
			Define_Action.Scale.ActionY(objDbasetName.transform, time, playColorTime, 1f, 0f);

			if (time > playColorTime) {
				break;
			}

			yield return null;
		}

		// Set only after the name animation ends, so earlier clicks are ignored.
		close = true;

		objTTS.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Sine ease-out from _actionStar toward _actionTarget, where 1.57 is about π/2. With a
	/// 0.25-second duration, t=0.125, target 0.5 and start 0, sin(0.785) is about 0.707, which
	/// gives about 0.354. From t=_actionPlayTime on, it returns the target exactly.
	/// </summary>
	protected float Action(float _time, float _actionPlayTime, float _actionTarget, float _actionStar) {
		if (_time < _actionPlayTime) {
			float acion = Mathf.Sin(_time / _actionPlayTime * 1.57f);

			return acion * (_actionTarget - _actionStar) + _actionStar;
		}

		return _actionTarget;
	}

	public void OnClick() {
		if (close) {
			SYEffectManager.Instance.close();
			SYSceneManager.Instance.pushLayer(Layer_Index.RaidList);
		}
	}
}
