// Stand-in for the first scene of the game's project: the objects Unity would load before the first frame.
using UnityEngine;

namespace Player
{
	public static class Scene
	{
		// The scene's objects, each filled as its prefab is.
		static readonly string[] s_objects = {
			"SYSceneManager", "SYMainManager", "SYPopupManager", "SYLoadingManager", "SYEffectManager",
			"SoundManager", "SYGameLogicProcess", "SYArenaLogicProcess", "SYTutorialManager", "SYSmartFoxManager",
		};

		public static void Build()
		{
			foreach (string name in s_objects)
			{
				GameObject obj = (GameObject)Object.Instantiate(Resources.Load<GameObject>(name));
				obj.name = name;
			}
			// The NGUI camera that touches go through; it takes no events from the 2D Toolkit camera's layer.
			GameObject camera = new GameObject("UICamera");
			camera.AddComponent<Camera>();
			camera.AddComponent<UICamera>().eventReceiverMask = ~(1 << PrefabTable.Tk2dLayer);
		}
	}
}
