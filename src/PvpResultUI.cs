/*
 * Replaces the job result's next step with the PVP rank result layer.
 */
using UnityEngine;

public class PvpResultUI : ResultUI_Job
{
	public override void NextScene()
	{
		SYSceneManager.Instance.pushLayer(Layer_Index.PvpRankResult);
	}
}
