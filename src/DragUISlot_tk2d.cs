/*
 * Turns mouse and touch presses on this slot's collider into press, drag and click calls on the
 * DragUISlot base. Start finds viewCamera and adds a collider if none exists, because Update and
 * the press coroutine raycast through both. Update starts one coroutine when a new press lands on
 * this collider with nothing in front and no NGUI pick. The coroutine follows the pointer each
 * frame, sends OnDrag for mouse moves, and calls OnClick if the pointer was over the collider when
 * released.
 */
using UnityEngine;
using System.Collections;

public class DragUISlot_tk2d : DragUISlot
{
	//UI들을 그려주는 카메라. 슬롯 객체의 상위 트랜스폼이나 NGUI 모듈의 UICamera로부터 참조한다.
	public Camera viewCamera;
	private bool buttonDown;

	// Use this for initialization
	void Start()
	{
		if (viewCamera == null)
		{
			//...해당 GameObject의 상위 트랜스폼에서 카메라를 참조한다.
			var maxTransform = transform;
			// Climbs the parent chain until a transform has a camera or the chain runs out, which
			// leaves null.
			while (maxTransform && maxTransform.camera == null)
			{ 
				maxTransform = maxTransform.parent;
			}
			if (maxTransform && maxTransform.camera != null)
			{
				viewCamera = maxTransform.camera;
			}
			
			//...TK2D 모듈의 tk2dCamera를 참조한다.
			if (viewCamera == null && tk2dCamera.Instance)
			{
				viewCamera = tk2dCamera.Instance.camera;
			}

			//...메인 카메라를 참조한다.
			if (viewCamera == null)
			{
				viewCamera = Camera.main;
			}
		}

		//...충돌체를 참조한다.
		if (this.collider == null)
		{
			//...충돌체가 없다면 보이지 않는 박스 충돌체를 추가한다.
			BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
			Vector3 saveSize = boxCollider.size;
			// Only the depth is set to 0.2; the x and y size Unity gave the new collider are kept.
			saveSize.z = 0.2f;
			boxCollider.size = saveSize;
		}
	}

	private void OnEnable()
	{
		//...리셋...
		buttonDown = false;
	}
	
	private IEnumerator coHandleButtonPress(int fingerId)
	{
		// Update returns early while this is true, so only one press is tracked until the loop
		// below ends.
		buttonDown = true;
		bool buttonPressed = true;
		Vector3 movePos = new Vector3();
		
		OnPress(buttonPressed);
		while (true)
		{
			//...마우스 또는 터치의 현재 스크린 좌표를 참조한다.
			Vector3 cursorPosition = Vector3.zero;
			bool cursorActive = true;
			// A fingerId of -1 marks a mouse press, as passed by Update's mouse path.
			if (fingerId != -1)
			{
				bool found = false;
				for (int i = 0; i < Input.touchCount; ++i)
				{
					Touch touch = Input.GetTouch(i);
					if (touch.fingerId == fingerId)
					{
						if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
						{
							// This leaves only the for loop with found still false, so an ended or
							// canceled touch ends the press just below.
							break;
						}
						
						cursorPosition = touch.position;
						found = true;
					}
				}
					
				if (!found)
				{
					cursorActive = false;
					break;
				}
			}
			else
			{
				if (!Input.GetMouseButton(0))
				{
					cursorActive = false;
				}
				
				if (cursorActive == false)
				{
					break;
				}
				
				cursorPosition = Input.mousePosition;
				// A zero movePos marks the first mouse frame, which only records the position;
				// later frames call OnDrag only when the cursor has moved.
				if (movePos.sqrMagnitude == 0.0f)
				{
					movePos = cursorPosition;
				}
				else
				{
					//...누르고 드래그할 때...
					Vector3 delta = movePos - cursorPosition;
					if (delta.sqrMagnitude != 0.0f)
					{
						//...아이템 이동 중일 때 보정점.
						Vector3 touchOffset = viewCamera.ScreenToWorldPoint(cursorPosition);
						touchOffset.y -= viewCamera.transform.position.y;

						movePos = cursorPosition;
						// OnDrag gets the world x and the y measured from the camera's height,
						// with z dropped.
						Vector2 DragPos = touchOffset;
						OnDrag(DragPos);
					}
				}
			}
			
			//...스크린 좌표에서 월드 좌표로 레이캐스팅 해서 좌표를 구한다.
			Ray ray = viewCamera.ScreenPointToRay(cursorPosition);
			RaycastHit hitInfo;
			bool colliderHit = collider.Raycast(ray, out hitInfo, Mathf.Infinity);
		
			//...충돌 체크...
			if (buttonPressed && colliderHit == false)
			{
				buttonPressed = false;
			}
			else if (buttonPressed == false && colliderHit == true)
			{
				buttonPressed = true;
			}
			
			yield return 0;
		}
		
		//...터치를 종료할 때...
		if (buttonPressed)
		{
			OnClick();
		}

		buttonDown = false;
	}

	// Update is called once per frame
	void Update()
	{
		if (buttonDown)
		{
			return;
		}

		if (TouchDefine.CheckNguiPick())
		{
			return;
		}

		//...터치 체크  검사...
		bool isTouch = false;
		if (Input.multiTouchEnabled)
		{
			for (int i = 0; i < Input.touchCount; ++i)
			{
				Touch touch = Input.GetTouch(i);
				if (touch.phase != TouchPhase.Began)
				{
					continue;
				}
				
				Ray ray = viewCamera.ScreenPointToRay(touch.position);
				RaycastHit hitInfo;
				if (collider.Raycast(ray, out hitInfo, 100000000.0f) == true)
				{
					// A second ray stopping 0.01 short of this collider's hit checks that no other
					// collider lies in front; with a hit at 10 the ray runs 9.99, and the margin
					// keeps this collider from counting itself.
					if (Physics.Raycast(ray, hitInfo.distance - 0.01f) == false)
					{
						//...드래그 여부 체크...
						StartCoroutine(coHandleButtonPress(touch.fingerId));
						
						// Only the first began touch on the slot starts a press, and isTouch keeps
						// the mouse check from starting another in the same frame.
						isTouch = true;
						break;
					}
				}
			}
		}
		
		if (isTouch == false && Input.GetMouseButtonDown(0))
		{
			Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if (collider.Raycast(ray, out hitInfo, 100000000.0f) == true)
			{
				if (Physics.Raycast(ray, hitInfo.distance - 0.01f) == false)
				{
					//...드래그 여부 체크...
					StartCoroutine(coHandleButtonPress(-1));
				}
			}
		}
	}

	protected override void OnPress(bool isDown)
	{
		// The parent of the dragUI object gets OnSlotClick with the held item's GameObject before
		// the base handles the press.
		var targetTrans = ((MonoBehaviour)dragUI).transform.parent;
		GameObject targetGameObject = targetTrans.gameObject;
		if (targetGameObject != null && item != null)
		{
			targetGameObject.SendMessage("OnSlotClick", item.gameObject, SendMessageOptions.DontRequireReceiver);
		}
		
		base.OnPress(isDown);
	}

	protected override void OnDrag(Vector2 delta)
	{
		base.OnDrag(delta);
	}

	protected override void OnClick()
	{
		base.OnClick();
	}
}
