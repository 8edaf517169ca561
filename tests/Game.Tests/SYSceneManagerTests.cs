using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SYSceneManagerTests
	{
		// The manager as the first scene holds it: its layers are child objects.
		static SYSceneManager BuildScene()
		{
			Engine.Reset();
			GameObject root = new GameObject("SYSceneManager");
			SYSceneManager manager = root.AddComponent<SYSceneManager>();
			manager.m_LoadingLayer = AddLayer(root, "m_LoadingLayer");
			manager.m_MainLayer = AddLayer(root, "m_MainLayer");
			manager.m_TopLayer = AddLayer(root, "m_TopLayer");
			manager.m_CharacterLayer = AddLayer(root, "m_CharacterLayer");
			manager.m_HideCharacterLayer = AddLayer(root, "m_HideCharacterLayer");
			manager.m_HighEffectLayer = AddLayer(root, "m_HighEffectLayer");
			Engine.Frame();
			return manager;
		}

		static SYLayer AddLayer(GameObject root, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = root.transform;
			return go.AddComponent<SYLayer>();
		}

		// Start shows the server choice screen; a push keeps its data in the history, pop returns to the
		// screen below and drops the popped entry, replace swaps the top, and the first screen stays.
		[Fact]
		public void PushPopAndReplaceMoveThroughTheHistory()
		{
			SYSceneManager manager = BuildScene();
			Assert.Equal(Layer_Index.ChoiceServerUI, manager.nowLayerIndex);
			Assert.NotNull(manager.NowLayer_UI.GetComponent<ChoiceServerUI>());

			Dictionary<string, object> data = new Dictionary<string, object> { { "key", "value" } };
			manager.pushLayer(Layer_Index.LanguageUI, data);
			Assert.Equal(Layer_Index.LanguageUI, manager.nowLayerIndex);
			Assert.NotNull(manager.NowLayer_UI.GetComponent<LanguageUI>());
			Assert.Equal(1, manager.m_MainLayer.transform.childCount);
			Assert.Same(data, manager.getHistoryData(Layer_Index.LanguageUI));

			manager.popLayer();
			Assert.Equal(Layer_Index.ChoiceServerUI, manager.nowLayerIndex);
			Assert.NotNull(manager.NowLayer_UI.GetComponent<ChoiceServerUI>());
			Assert.Equal(1, manager.m_MainLayer.transform.childCount);
			Assert.Null(manager.getHistoryData(Layer_Index.LanguageUI));

			manager.replaceLayer(Layer_Index.LanguageUI);
			manager.popLayer();
			Assert.Equal(Layer_Index.LanguageUI, manager.nowLayerIndex);
		}

		// Pushing a screen that is already in the history goes back to it: the screens above leave
		// the history and the data it was shown with is kept when the push gives none.
		[Fact]
		public void PushOfAScreenInTheHistoryGoesBackToItAndKeepsItsData()
		{
			SYSceneManager manager = BuildScene();
			Dictionary<string, object> data = new Dictionary<string, object> { { "key", "value" } };
			manager.replaceLayer(Layer_Index.LanguageUI, data);
			manager.pushLayer(Layer_Index.ChoiceServerUI);

			manager.pushLayer(Layer_Index.LanguageUI);

			Assert.Equal(Layer_Index.LanguageUI, manager.nowLayerIndex);
			Assert.Same(data, manager.getHistoryData(Layer_Index.LanguageUI));
			manager.popLayer();
			Assert.Equal(Layer_Index.LanguageUI, manager.nowLayerIndex);
			Assert.Null(manager.getHistoryData(Layer_Index.ChoiceServerUI));
		}
	}
}
