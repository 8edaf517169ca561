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
			public List<int> stepStops = new List<int>();
			void OnStepStop(int _index) { stepStops.Add(_index); }
		}

		// A list of three 200-unit slots in a 200-unit view, its items added as the screens add them.
		static ScrollUI ThreeSlotScroll(ScrollUI.eScrolUIDragDir dir, GameObject target)
		{
			ScrollUI scroll = new GameObject("scroll").AddComponent<ScrollUI>();
			scroll.dragDir = dir;
			scroll.scrollBoundWidth = scroll.scrollBoundHeight = 200;
			scroll.eventRecvTarget = target;
			scroll.Clear();
			for (int i = 0; i < 3; i++) scroll.AddDragItem(Slot<ScrollUIItem>("item" + i));
			return scroll;
		}

		// A 200 x 200 list item, sized by its collider.
		static GameObject Slot<T>(string name) where T : Component
		{
			GameObject item = new GameObject(name);
			item.AddComponent<T>();
			item.AddComponent<BoxCollider>().size = new Vector3(200, 200, 0);
			return item;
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

		// A vertical list with steps, released between slots, glides up and down only to the nearest slot and then
		// tells the screen which slot it stopped on.
		[Fact]
		public void SteppedVerticalListSnapsToTheNearestSlotAndReportsIt()
		{
			Engine.Reset();
			ClickReceiver receiver = new GameObject("layer").AddComponent<ClickReceiver>();
			ScrollUI scroll = ThreeSlotScroll(ScrollUI.eScrolUIDragDir.Vertical, receiver.gameObject);
			scroll.step = 3;
			Engine.Frame();
			float top = scroll.transform.localPosition.y;

			scroll.OnPress(true);
			scroll.OnDrag(new Vector2(0, 250));
			scroll.OnPress(false);
			for (int i = 0; i < 30; i++) Engine.Frame();

			Assert.Equal(0f, scroll.transform.localPosition.x);
			Assert.Equal(top + 200, scroll.transform.localPosition.y, 3);
			Assert.Equal(new List<int> { 1 }, receiver.stepStops);
		}

		// A horizontal list's progress bar reads 0 at the start and 1 at the far end, as endPos sets it; so does a
		// horizontal page list's.
		[Fact]
		public void HorizontalListProgressBarRunsFromStartToFarEnd()
		{
			Engine.Reset();
			ScrollUI scroll = ThreeSlotScroll(ScrollUI.eScrolUIDragDir.Horizontal, null);
			scroll.scrollBar = new GameObject("bar").AddComponent<UIProgressBar>();
			scroll.OnDrag(new Vector2(1, 0));
			Assert.Equal(0f, scroll.scrollBar.value, 3);
			scroll.OnDrag(new Vector2(-1000, 0));
			Assert.Equal(1f, scroll.scrollBar.value, 3);

			PageDragUI pages = new GameObject("pages").AddComponent<PageDragUI>();
			pages.dragDir = PageDragUI.eScrolUIDragDir.Horizontal;
			pages.scrollBoundWidth = 200;
			pages.Clear();
			for (int i = 0; i < 3; i++) pages.AddDragItem(Slot<PageDragUIItem>("page" + i));
			pages.scrollBar = new GameObject("pageBar").AddComponent<UIProgressBar>();
			pages.OnDrag(new Vector2(1, 0));
			Assert.Equal(0f, pages.scrollBar.value, 3);
			pages.OnDrag(new Vector2(-1000, 0));
			Assert.Equal(1f, pages.scrollBar.value, 3);
		}
	}
}
