/*
 * A skill button that scales itself on hover and press, reports press, release and drag outcomes
 * to clickRecvTarget by SendMessage, and while dragged shows a copy of its icon under dragObj that
 * follows the touch. Each drag update raycasts under the touch and remembers any GameSelectBox
 * hit, so a release after dragging reports that box or a failure. The disable flag makes every
 * input handler return early. SetSkillIcon must run before SetLock, SetDisable or
 * SetDisableOnlyIcon, because those read activeSkillInfo.
 */
using UnityEngine;

public class GameSkillButton : MonoBehaviour
{
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;
    
    public UISprite spriteSkillIcon;
    public UISprite spriteSkillIcon_Lock;
    public UISprite spriteSkillEffect;
	public UILabel labelMp;

    public Transform tweenTarget;
    public GameObject clickRecvTarget;
    public string functionName;

    public GameObject dragObj;

    protected bool		disable = false;
    private Vector3		mScale;
    private bool		mStarted = false;
    protected bool 		isDrag = false;
    private GameObject	dragItem;

    private GameSelectBox selectBox;

    private ActiveSkillUIInfo activeSkillInfo;

    /// <summary>
    /// Caches the untweened scale once; mStarted lets OnPress and OnHover call this before Unity
    /// does, so mScale is set before any tween uses it.
    /// </summary>
    public void Start()
    {
        if (mStarted == false)
        {
			mStarted = true;
            if (tweenTarget == null)
            {
                tweenTarget = transform;
            }
			mScale = tweenTarget.localScale;
        }
    }

    public void OnDrag(Vector2 delta)
    {
        if (disable) return;

        isDrag = true;

        // Only the first drag update builds the drag icon; later updates just move it.
        if (dragItem == null)
        {
            CreatSkillDragItem();
        }

        Vector3 pos = TouchDefine.GetTouchPos(0);
        // Turns touch pixels into clamped 0..1 viewport coordinates, e.g. x = 1200 on a 1000-wide
        // screen gives 1, so the icon stays on screen.
        pos.x = Mathf.Clamp01(pos.x / Screen.width);
        pos.y = Mathf.Clamp01(pos.y / Screen.height);
        dragItem.transform.position = UICamera.currentCamera.ViewportToWorldPoint(pos);
        pos = dragItem.transform.localPosition;
        // Rounds the local position to whole units after the world-space placement.
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        dragItem.transform.localPosition = pos;

        RaycastItem();
    }

    public void OnPress(bool isPressed)
    {
        if (disable) return;

        if (mStarted == false) Start();
        // A press scales to mScale times pressed (1.05 on each axis from a unit scale); a release
        // goes to the hover scale if the button is still highlighted, else back to mScale.
        TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) :
            (UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hover) : mScale)).method = UITweener.Method.EaseInOut;

        if (isPressed)
        {
			// Clears any drag flag left over, so release logic depends only on drags made during
			// this press.
			isDrag = false;

			PressEffect(true);
            clickRecvTarget.SendMessage(functionName,SendMessageOptions.DontRequireReceiver);
        }
        else if (isDrag == false)
        {
			PressEffect(false);
            clickRecvTarget.SendMessage("OnSkillFalse", SendMessageOptions.DontRequireReceiver);
        }
        else if (isDrag && !isPressed)
        {
			isDrag = false;
			
			PressEffect(false);
			DestroyDragItem();

            // selectBox holds the result of the last RaycastItem call made while dragging.
            if (selectBox == null)
            {
                clickRecvTarget.SendMessage("OnSkillFalse", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                clickRecvTarget.SendMessage("OnSkillSelectUp", selectBox, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void OnHover(bool isOver)
    {
        if (disable) return;

        if (mStarted == false) Start();
        TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;
    }

    public void OnClick()
    {
		if(disable) return;

        // Only supplies a default receiver; the click itself sends nothing.
        if (clickRecvTarget == null)
        {
            clickRecvTarget = gameObject;
        }
    }

    /// <summary>
    /// Called on every drag update, so selectBox always reflects what is under the touch now; a hit
    /// collider without GameSelectBox leaves it null.
    /// </summary>
    protected virtual void RaycastItem()
    {
        RaycastHit hit;
        if (UICamera.Raycast(TouchDefine.GetTouchPos(0), out hit))
        {
            selectBox = hit.collider.GetComponent<GameSelectBox>();
            if (selectBox != null)
            {
                clickRecvTarget.SendMessage("OnSkillSelect", selectBox, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                clickRecvTarget.SendMessage("OnSkillSelectFalse", SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            selectBox = null;
            clickRecvTarget.SendMessage("OnSkillSelectFalse", SendMessageOptions.DontRequireReceiver);
        }
    }

    private bool Raycast(out RaycastHit _hit)
    {
        Ray ray = SYSceneManager.Instance.m_CharacterCamera.ScreenCamera.ScreenPointToRay(TouchDefine.GetTouchPos(0));
        return Physics.Raycast(ray, out _hit);
    }

    /// <summary>
    /// The drag icon copies the skill icon's atlas and sprite name and starts at dragObj's origin
    /// with unit scale.
    /// </summary>
    private void CreatSkillDragItem()
    {
        dragItem = new GameObject();
        dragItem.AddComponent<UISprite>();
        UISprite dragSprite = dragItem.GetComponent<UISprite>();

        dragSprite.atlas = spriteSkillIcon.atlas;
        dragSprite.spriteName = spriteSkillIcon.spriteName;

        dragItem.transform.parent = dragObj.transform;
        dragItem.transform.localPosition = Vector3.zero;
        dragItem.transform.localScale = Vector3.one;
    }

    private void DestroyDragItem()
    {
        if (dragItem != null)
        {
            // Unity's overloaded null check treats the destroyed object as null, so the next drag
            // builds a new icon.
            Object.Destroy(dragItem);
        }
    }

	private void PressEffect(bool _on)
	{
		spriteSkillEffect.gameObject.SetActive(_on);
	}

    public ActiveSkillUIInfo getActiveSkillInfo
    {
        get { return activeSkillInfo; }
    }

    public void SetSkillIcon(ActiveSkillUIInfo _activeSkillInfo)
    {
        activeSkillInfo = _activeSkillInfo;

        spriteSkillIcon.spriteName = DefineIcon.GetSkillIcon(activeSkillInfo.skillType);
        labelMp.gameObject.SetActive(true);
        labelMp.text = activeSkillInfo.sp.ToString();
        spriteSkillIcon_Lock.gameObject.SetActive(false);
    }

    /// <summary>
    /// Locking blocks input, shows the lock overlay, uses the "_off" icon and hides the MP label.
    /// </summary>
    public void SetLock(bool _lock)
    {
        disable = _lock;
        spriteSkillIcon_Lock.gameObject.SetActive(_lock);
        spriteSkillIcon.spriteName = DefineIcon.GetSkillIcon(activeSkillInfo.skillType) + (_lock ? "_off" : string.Empty);
        labelMp.gameObject.SetActive(!_lock);
    }

    public void SetDisable(bool _disable)
    {
        disable = _disable;
        if (_disable)
        {
            spriteSkillIcon.spriteName = DefineIcon.GetSkillIcon(activeSkillInfo.skillType) + "_off";
            // The NGUI colour tag shows the MP cost in red while disabled; the lock overlay is
            // hidden in both branches.
            labelMp.text = "[ff0000]" + activeSkillInfo.sp.ToString();
        }
        else
        {
            spriteSkillIcon.spriteName = DefineIcon.GetSkillIcon(activeSkillInfo.skillType);
            labelMp.text = activeSkillInfo.sp.ToString();
        }

        spriteSkillIcon_Lock.gameObject.SetActive(false);
    }

    /// <summary>
    /// Blocks input and greys the icon but leaves the MP label text as it was.
    /// </summary>
    public void SetDisableOnlyIcon()
    {
        disable = true;
        spriteSkillIcon.spriteName = DefineIcon.GetSkillIcon(activeSkillInfo.skillType) + "_off";
        spriteSkillIcon_Lock.gameObject.SetActive(false);
    }

    public void SetButtonBlur(bool _blur)
    {
        // A disabled button keeps its current tint; blurring multiplies the icon colour by 0.6,
        // otherwise it is restored to white.
        if (disable) return;

        float grayscale = _blur ? 0.6f : 1;
        spriteSkillIcon.color = new Color(grayscale, grayscale, grayscale, 1);
    }
}
