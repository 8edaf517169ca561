// Stand-in for 2D Toolkit's tk2dSpriteAnimator: steps its clip time each LateUpdate; no clip is played by the game.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	float mClipTime;

	public virtual void LateUpdate()
	{
		UpdateAnimation(Time.deltaTime);
	}

	public void UpdateAnimation(float deltaTime)
	{
		mClipTime += deltaTime;
	}
}
