using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UiToolkitTests
	{
		// Pressing scales the box to its rest scale times `pressed` (1.05) over 0.2 s; releasing
		// while the pointer is not over it tweens back to the rest scale, not to the hover scale.
		[Fact]
		public void SelectBoxButtonPressTweensToPressedScaleAndReleaseBackToRest()
		{
			Engine.Reset();
			GameObject go = new GameObject("selectBox");
			go.transform.localScale = new Vector3(2f, 2f, 2f);
			GameSelectBoxButton button = go.AddComponent<GameSelectBoxButton>();

			button.OnPress(true);
			for (int i = 0; i < 10; i++)
				Engine.Frame();
			Assert.Equal(2.1f, go.transform.localScale.x, 3);

			button.OnPress(false);
			for (int i = 0; i < 10; i++)
				Engine.Frame();
			Assert.Equal(2f, go.transform.localScale.x, 3);
		}

		// Depths are rebased from the first-seen (cached) depths, so a second call with the same
		// parent does not add the offset again: layer 10 -> 20, child panel 2 -> 12, both times.
		[Fact]
		public void LayerRebasesPanelDepthsFromTheirFirstSeenDepthsOnly()
		{
			Engine.Reset();
			GameObject root = new GameObject("layer");
			SYLayer layer = root.AddComponent<SYLayer>();
			UIPanel rootPanel = root.AddComponent<UIPanel>();
			rootPanel.depth = 10;
			GameObject child = new GameObject("popup");
			child.transform.parent = root.transform;
			UIPanel childPanel = child.AddComponent<UIPanel>();
			childPanel.depth = 2;

			layer.replaceChildDepthWithMe(root);
			layer.replaceChildDepthWithMe(root);

			Assert.Equal(20, rootPanel.depth);
			Assert.Equal(12, childPanel.depth);
		}
	}
}
