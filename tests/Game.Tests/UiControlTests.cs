using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UiControlTests
	{
		public class ClickReceiver : MonoBehaviour
		{
			public int clicks;
			public List<UIButtonImage.eButtonState> states = new List<UIButtonImage.eButtonState>();

			void OnEscapeClick() { clicks++; }
			void OnTabClick(UIButtonImage.eButtonState _state) { states.Add(_state); }
		}

		// Screens switch a scale button off with enabled = false (RaidUI while an action runs); a
		// tap must then not reach the receiver, and reaches it again once re-enabled.
		[Fact]
		public void DisabledScaleButtonSendsNothingOnClick()
		{
			Engine.Reset();
			ClickReceiver receiver = new GameObject("layer").AddComponent<ClickReceiver>();
			GameObject go = new GameObject("buttonEscape");
			UIScaleButton button = go.AddComponent<UIScaleButton>();
			button.clickRecvTarget = receiver.gameObject;
			button.functionName = "OnEscapeClick";
			Engine.Frame();

			button.enabled = false;
			go.SendMessage("OnClick");
			Assert.Equal(0, receiver.clicks);

			button.enabled = true;
			go.SendMessage("OnClick");
			Assert.Equal(1, receiver.clicks);
		}

		// A tap on an image button reports press, release and click in that order; the disabled
		// button (the active tab) reports nothing.
		[Fact]
		public void ImageButtonReportsPressReleaseClickUnlessDisabled()
		{
			Engine.Reset();
			ClickReceiver receiver = new GameObject("layer").AddComponent<ClickReceiver>();
			GameObject go = new GameObject("buttonEquip");
			UIButtonImage button = go.AddComponent<UIButtonImage>();
			button.target = receiver.gameObject;
			button.functionName = "OnTabClick";

			button.SetDisable(true);
			go.SendMessage("OnPress", true);
			go.SendMessage("OnPress", false);
			go.SendMessage("OnClick");
			Assert.Empty(receiver.states);

			button.SetDisable(false);
			go.SendMessage("OnPress", true);
			go.SendMessage("OnPress", false);
			go.SendMessage("OnClick");
			Assert.Equal(new[] { UIButtonImage.eButtonState.OnPressTrue, UIButtonImage.eButtonState.OnPressFalse, UIButtonImage.eButtonState.OnClick }, receiver.states);
		}

		// Dragging takes the item out of its slot into the drag layer; releasing over no slot puts it
		// back into the slot it came from.
		[Fact]
		public void DraggedItemReleasedOverNothingGoesBackToItsSlot()
		{
			Engine.Reset();
			DragUI dragUI = new GameObject("dragUI").AddComponent<DragUI>();
			GameObject slotObject = new GameObject("slot");
			DragUISlot slot = slotObject.AddComponent<DragUISlot>();
			slot.init(dragUI, null);
			Transform item = new GameObject("item").transform;
			slot.SetItem(item);
			Engine.Frame();

			Input.SetMouseButton(0, true);
			slotObject.SendMessage("OnPress", true);
			slotObject.SendMessage("OnDrag", new Vector2(10f, 5f));
			Engine.Frame();
			Assert.Null(slot.GetItem());
			Assert.Same(dragUI.transform, item.parent);

			Input.SetMouseButton(0, false);
			Engine.Frame();
			Assert.Same(item, slot.GetItem());
			Assert.Same(slotObject.transform, item.parent);
		}
	}
}
