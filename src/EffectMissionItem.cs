/*
 * Animates one reward icon from a given position. The icon appears 56 units higher and drops to a
 * spot 40 units left of the given point while fading and changing scale between 1 and 1.5. It then
 * jitters for 0.3 seconds and flies to uiBoxPos while scaling back. Finally it calls the callback
 * with itself and destroys its own GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectMissionItem : MonoBehaviour {

	public UISprite spriteIcon;

	private Vector3 uiGoldPos = new Vector3(56f, 277f);
	private Vector3 uiBoxPos = new Vector3(211f, 277f);

	private Vector3 bottomPos;
	private Vector3 targetPos;

	public delegate void CallBack(EffectMissionItem sender);

	public event CallBack callBack;

	private Dictionary<string, object> m_RewardItem;

	public Dictionary<string, object> RewardItem {
		get { return m_RewardItem; }
	}

	/// <summary>
	/// This overload supplies a GOLD reward with value "0".
	/// </summary>
	public void init(Vector3 _pos, CallBack _callBack) {
		Dictionary<string, object> getReward = new Dictionary<string, object>() {
			{
				"type", "GOLD"
			}, {
				"value", "0"
			}
		};

		init(_pos, getReward, _callBack);
	}

	public void init(Vector3 _pos, Dictionary<string, object> reward_item, CallBack _callBack) {
		callBack = _callBack;
		m_RewardItem = reward_item;
		bottomPos = _pos;
		// For example, a _pos of (100,200) starts the icon at (100,256) and lands it at (60,200).
		bottomPos.x -= 40f;
		_pos.y += 56f;
		transform.localPosition = _pos;

		string type = reward_item["type"].ToString();
		// The sprite and target are fixed, whatever the reward type.
		spriteIcon.spriteName = "icon_GB";
		targetPos = uiBoxPos;

		spriteIcon.MakePixelPerfect();
		StartCoroutine(MoveItem());
	}

	protected IEnumerator MoveItem() {
		float startTime = Time.time;
		float endMoveTime = 0.3f;

		Vector3 startPos = transform.localPosition;
		Vector3 scale = new Vector3(1.5f, 1.5f, 1f);
		while (true) {
			float time = Time.time - startTime;

			Define_Action.ColorAction.ActionA(spriteIcon, time, endMoveTime, 1f, 0f);
			Define_Action.Position.Action(transform, time, endMoveTime, bottomPos, startPos);
			Define_Action.Scale.Action(transform, time, endMoveTime, scale, Vector3.one);
			if (time > endMoveTime) {
				break;
			}

			yield return null;
		}

		startTime = Time.time;
		// Captures where the drop ended, so the jitter and the final flight start from the landing
		// spot.
		startPos = transform.localPosition;
		Vector3 pos = startPos;
		endMoveTime = 0.3f;
		while (true) {
			float time = Time.time - startTime;

			// Offsets of up to ±2 build up frame by frame. The last frame snaps back to startPos,
			// so the flight starts from the exact landing spot.
			pos.x += Random.Range(-2f, 2f);
			pos.y += Random.Range(-2f, 2f);

			transform.localPosition = pos;
			if (time > endMoveTime) {
				transform.localPosition = startPos;
				break;
			}

			yield return null;
		}


		startTime = Time.time;
		endMoveTime = 0.3f;
		while (true) {
			float time = Time.time - startTime;
			Define_Action.ColorAction.ActionA(spriteIcon, time, endMoveTime, 1f, 0f);
			Define_Action.Position.Action(transform, time, endMoveTime, targetPos, startPos);
			Define_Action.Scale.Action(transform, time, endMoveTime, Vector3.one, scale);
			if (time > endMoveTime) {
				// The callback is invoked directly, so it must be set. It runs before the object
				// is destroyed, so the handler can still read RewardItem.
				callBack(this);
				DestroyImmediate(gameObject);
				break;
			}

			yield return null;
		}
	}
}
