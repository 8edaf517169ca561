/*
 * Shows the battle-lost screen: it plays jingle 14, hides the return and revive buttons, and shows
 * them again once two seconds have passed. It also places a full-screen collider behind the layer.
 * Either click closes every open effect. The revive click opens the revive popup. The return click
 * goes to the mission layer, the event mission main layer, or a loading scene for the world map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectBattleLose : SYLayer {
	public GameObject buttonReturn;

	public GameObject buttonResurrection;

	public override void init(Dictionary<string, object> _dic) {
		init();
	}

	public override void init() {
		SoundManager.Instance.PlayJingleSound(14);
		base.init();
		buttonReturn.SetActive(false);
		buttonResurrection.SetActive(false);
		StartCoroutine(ActionButtonFadeIn());

		// A 1136x640 widget at depth -1, with a box collider of the same size, is parented to this
		// layer at its origin and covers the whole area behind the buttons.
		GameObject ojb = new GameObject();
		ojb.transform.parent = transform;
		ojb.transform.localPosition = Vector3.zero;
		ojb.transform.localScale = Vector3.one;
		UIWidget w = ojb.AddComponent<UIWidget>();
		w.SetDimensions(1136, 640);
		w.depth = -1;
		BoxCollider box = ojb.AddComponent<BoxCollider>();
		box.size = new Vector3(1136, 640, 1);
	}

	protected IEnumerator ActionButtonFadeIn() {
		float startTime = Time.time;
		float endAlphaTime = 2f;
		while (true) {
			float time = Time.time - startTime;
			// The check is strictly greater than 2 seconds and runs once per frame, so both
			// buttons appear on the first frame after that point.
			if (time > endAlphaTime) {
				buttonReturn.SetActive(true);
				buttonResurrection.SetActive(true);
				break;
			}

			yield return null;
		}
	}

	private void OnResurrectionClick() {
		SYPopupManager.Instance.pushPopup(Popup_Index.Mission_Revive);
		SYEffectManager.Instance.closeAll();
	}

	private void OnReturnClick() {
		if (SYGameLogicProcess.Instance.IsBackupData()) {
			SYSceneManager.Instance.pushLayer(Layer_Index.Mission);
		}
		else {
			// Without backup data, mission type 3 goes to the event mission main layer. Any other
			// type reloads the world map through the loading scene.
			if (SYGameLogicProcess.Instance.MissionType == 3) {
				SYSceneManager.Instance.pushLayer(Layer_Index.EventMissionMain);
			}
			else {
				SYLoadingManager.Instance.runLoadingScene(Layer_Index.WoldMap);
			}
		}

		SYEffectManager.Instance.closeAll();
	}
}
