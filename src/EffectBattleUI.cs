/*
 * Base for the raid result layers. It provides timed coroutines: slide tranSprite in from the
 * right, hold for one second, slide it out to the left, wait 0.2 seconds, and wait one frame. Each
 * coroutine ends by calling an empty virtual hook (FadeInMove, Delay, FadeOutMove, FadeIn,
 * FadeOut). Subclasses override those hooks to chain the next step or close the layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectBattleUI : SYLayer {

	public UISprite tranSprite;
	public override void init() {
		base.init();

	}

	protected virtual void FadeIn() {
		
	}

	protected virtual void FadeOut() {
		
	}

	protected virtual void FadeInMove() {
		
	}

	protected virtual void FadeOutMove() {
		
	}

	protected virtual void Delay() {
		
	}
	protected IEnumerator ActionFadeInMove() {
		float startTime = Time.time;
		float endMoveTime = 0.5f;

		Vector3 startPos = new Vector3(1500f, 0f, 0f);
		Vector3 zeroPos = Vector3.zero;
		tranSprite.transform.localPosition = startPos;
		startTime = Time.time;
		while (true) {
			float time = Time.time - startTime;

			// Moves tranSprite from x=1500 to the center over 0.5 seconds, then calls the
			// FadeInMove hook.
			if (!Define_Action.Position.Action(tranSprite.transform, time, endMoveTime, zeroPos, startPos)) {
				break;
			}

			yield return null;
		}

		FadeInMove();
	}

	protected IEnumerator ActionDelay() {
		float startTime = Time.time;
		float delayTime = 1f;
		while (true) {
			float time = Time.time - startTime;
			if (time > delayTime) {
				break;
			}

			yield return null;
		}

		Delay();
	}

	protected IEnumerator ActionFadeOutMove() {
		float startTime = Time.time;
		float endMoveTime = 0.3f;

		Vector3 zeroPos = Vector3.zero;
		Vector3 endPos = new Vector3(-1500f, 0f, 0f);
		while (true) {
			float time = Time.time - startTime;

			// Slides from the center to x=-1500 over 0.3 seconds, faster than the 0.5-second
			// entry.
			if (!Define_Action.Position.Action(tranSprite.transform, time, endMoveTime, endPos, zeroPos)) {
				break;
			}

			yield return null;
		}

		FadeOutMove();
	}


	protected IEnumerator ActionFadeIn() {
		float startTime = Time.time;
		float endAlphaTime = 0.2f;
		while (true) {
			float time = Time.time - startTime;

			if (time > endAlphaTime) {
				break;
			}

			yield return null;
		}

		FadeIn();
	}
	/// <summary>
	/// Waits exactly one frame before calling the FadeOut hook.
	/// </summary>
	protected IEnumerator ActionFadeOut() {
		while (true) {
			yield return null;
			break;
		}

		FadeOut();
	}
}
