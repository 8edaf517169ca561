/*
 * Shows a list of any length with a fixed pool of recycled item objects inside a scrolling panel.
 * init() measures the panel, configures the ScrollableAreaUI, subscribes to its OnScroll and sizes
 * the pool as the items that fit plus one. init with IDs then loads that many prefabs, spaced one
 * stride apart. SetScrollInfo binds list entries to the pooled items and sets the scroll extent
 * from the list length. As the area moves, UpdateListGraphics moves any item that has left one end
 * of the window to the other end and rebinds it to the entry for its new slot. Call init before
 * the ResetScrollInfo or SetScrollInfo overloads.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollableAreaUIInfo :  MonoBehaviour
{
	public eScrolUIDragDir dragDir;
	
	public ScrollableAreaUI scrollableArea;
	public UIPanel panel;
	
	public float scrollItemHeight;
	public float scrollItemWidth;
	
	private float itemStride = 0;
	private int maxVisibleItems = 0;
	
	private float scrollHeight;
	private float scrollWidth;
	private Vector3 scrollUIStartPos;
	
	/// <summary>
	/// Holds every pooled item, whether it is active or not, in slot order as loaded.
	/// </summary>
	private List<ScrollUIItem> unusedContentItems = new List<ScrollUIItem>();
	
	private List<object> infoList;
	private GameObject targetObj;
	
	private int firstCachedItem = -1;
	
	public void init()
	{
		unusedContentItems.Clear();
		ScrollClear();
		
		Vector2 pViewSize  = panel.GetViewSize();
		
		scrollHeight = pViewSize.y;
		scrollWidth  = pViewSize.x;
		
		scrollableArea.dragDir = dragDir;
		scrollableArea.scrollHeight = scrollHeight;
		scrollableArea.scrollWidth  = scrollWidth;
		
		scrollableArea.OnScroll += OnScroll;
		scrollableArea.init();
		
		switch(dragDir)
		{
			case eScrolUIDragDir.Horizontal:
				itemStride = scrollItemWidth;
				
				// For example, a 600-wide view with 100-wide items gives ceil(6)+1 = 7. The extra
				// item covers a window that straddles two slots.
				maxVisibleItems = Mathf.CeilToInt(scrollWidth / itemStride) + 1;
				scrollUIStartPos = new Vector3(scrollWidth * 0.5f - itemStride * 0.5f, 0.0f);
				break;
			case eScrolUIDragDir.Vertical: 
				itemStride = scrollItemHeight;
				
				maxVisibleItems = Mathf.CeilToInt(scrollHeight / itemStride) + 1;
				// Centres the first item half a stride inside the top edge. A 600-high view with
				// 100-high items gives y 250.
				scrollUIStartPos = new Vector3(0.0f, scrollHeight * 0.5f - itemStride * 0.5f);
				break;
		}
		
		scrollableArea.transform.localPosition = scrollUIStartPos;
		scrollableArea.startPos = scrollUIStartPos;
		// Extent before any list is bound. SetScrollInfo replaces it.
		scrollableArea.contentContainer = itemStride * maxVisibleItems;
		scrollableArea.setItemStride = itemStride;
	}
	
	public void init(string _bundleID, string _objectID)
	{
		init();
		
		float tempX = 0;
		float tempY = 0;
		
		switch(dragDir)
		{
			case eScrolUIDragDir.Horizontal:
				for (int i = 0; i < maxVisibleItems; i++)
                {
					LoadScrollItem( _bundleID, _objectID , new Vector3(tempX, tempY) );
					tempX += itemStride;
                }
				break;
			case eScrolUIDragDir.Vertical: 
				for (int i = 0; i < maxVisibleItems; i++)
                {
					LoadScrollItem( _bundleID, _objectID , new Vector3(tempX, tempY) );
					tempY -= itemStride;
                }
				break;
		}
	}

	public void ScrollClear()
	{
		unusedContentItems.Clear();
		
		// DestroyImmediate detaches the child at once, so childCount falls each pass. A deferred
		// Destroy would leave the count unchanged and the loop would never end.
		while (this.scrollableArea.transform.childCount > 0)
        {
			Transform child = this.scrollableArea.transform.GetChild(0);
			DestroyImmediate( child.gameObject );
		}
	}
	
	private void LoadScrollItem(string _bundleID, string _objectID ,Vector3 _localPosition)
	{
		GameObject obj = SYResourceManager.loadAssetResourcesGameObject( _bundleID, _objectID );
		
		initScrollItem(obj , _localPosition);
	
		ScrollUIItem scrollUIItem = obj.GetComponent<ScrollUIItem>();
		unusedContentItems.Add( scrollUIItem );
	}
	
	private void initScrollItem( GameObject _obj, Vector3 _pos )
    {
		ScrollUIItem scrollUIItem = _obj.GetComponent<ScrollUIItem>();
		scrollUIItem.parentScrollUI = scrollableArea;
		
		
		// Assigning a parent keeps world scale by changing local scale, so the prefab's own local
		// scale is saved first and put back afterwards.
		Vector3 itemScale = _obj.transform.localScale;
		_obj.transform.parent = scrollableArea.transform;
		_obj.transform.localScale = itemScale;
		_obj.transform.localPosition = _pos;
		
		DoSetActive(_obj.transform, false);
	}

	
	/// <summary>
	/// Returns the area to its start, stops any glide, zeroes the slider and puts pooled item i
	/// back at slot i, undoing earlier wrapping.
	/// </summary>
	private void ResetScrollInfo()
	{
		float startPsX = 0;
		float startPsY = 0;
        
		scrollableArea.setUpdateMove = false;
		scrollableArea.transform.localPosition = scrollUIStartPos;
		if(scrollableArea.scrollBar != null)
			scrollableArea.scrollBar.value = 0;
		
		switch(dragDir)
		{
			case eScrolUIDragDir.Horizontal:
				for (int i = 0; i < unusedContentItems.Count; i++)
                {
					ScrollUIItem item = unusedContentItems[i];
					item.transform.localPosition = new Vector3(startPsX, startPsY);
					
					startPsX += itemStride;
                }
				break;
			case eScrolUIDragDir.Vertical:
				for (int i = 0; i < unusedContentItems.Count; i++)
                {
					ScrollUIItem item = unusedContentItems[i];
					item.transform.localPosition = new Vector3(startPsX, startPsY);
					
					startPsY -= itemStride;
                }
				break;
		}
    }
	
	public ScrollUIItem GetScrollObject(int _index)
	{
		return unusedContentItems[_index];
		
	}

	public void ResetScrollInfo(List<object> _infoList)
	{
		ResetScrollInfo(_infoList , null);
	}
	
	public void ResetScrollInfo(List<object> _infoList , GameObject _targetObj)
	{
		ResetScrollInfo();
		SetScrollInfo(_infoList , _targetObj);
	}
	
	public void SetScrollInfo(List<object> _infoList , GameObject _targetObj)
	{
		// A previously bound list that differs from the new one is emptied before it is replaced.
		if(infoList != null && infoList != _infoList)
			infoList.Clear();
		infoList = _infoList;
		
		if(_targetObj != null)
			targetObj = _targetObj;

		// With 10 entries and stride 100 this gives 950. ScrollPosLock takes off half a stride and
		// twice startPos, so with a 600 view the largest offset is 1000 - 600 = 400, which is
		// where the last item reaches the bottom edge. With fewer entries than fit, scrolling is
		// locked.
		scrollableArea.contentContainer = itemStride * (infoList.Count - 1) + itemStride * 0.5f;
		
		for(int i = 0; i < unusedContentItems.Count; i++)
		{
			unusedContentItems[i].gameObject.SetActive(false);
		}

		// Only as many entries as there are pooled items are bound now. Later entries are bound as
		// items wrap during scrolling.
		for(int i = 0; i < infoList.Count; i++)
		{
			if(unusedContentItems.Count > i)
			{
				unusedContentItems[i].gameObject.SetActive(true);
				unusedContentItems[i].SetScrollInfo(i , infoList[i], _targetObj);	
				
			}
			else
			{
				break;
			}
		}
		
	}

	public void SetScrollInfo(List<object> _infoList)
	{
		SetScrollInfo(_infoList , null);
	}

	public void UpdateInfoList(int _index, object _object)
	{
		// An index at or past the list end is ignored. Pooled items are matched by the index each
		// one last received.
		if(infoList.Count > _index)
		{
			//info를 수정하고
			infoList[_index] = _object;
						
			//scroll item에도 날려줌 보여지고있는 것에만..
			for(int i = 0; i < unusedContentItems.Count; i++)
			{
				if(unusedContentItems[i].index == _index)
				{
					if(targetObj != null)
						unusedContentItems[i].SetScrollInfo(_index , infoList[_index] , targetObj );	
					else
						unusedContentItems[i].SetScrollInfo(_index , infoList[_index] );	
			
				}
			}
		}
	}
	
	public void ScrollEnable(bool _flag)
	{
		scrollableArea.scrollEnable = _flag;
	}
	
	public void DoSetActive(Transform _tran, bool _state)
    {
		_tran.gameObject.SetActive(_state);
    }

	public void OnScroll(ScrollableAreaUI _scroll)
	{
		UpdateListGraphics();
	}
	
	/// <summary>
	/// checkVec is the scroll offset from the start, and result is where the item currently appears
	/// relative to slot 0. Vertical example with stride 100 and a pool of 7: an item at y 0 with
	/// offset 100 gives result 100, so it moves to -700 and binds entry -ceil(-7) = 7. Scrolling
	/// back until result falls below -600 moves it to 0 and binds entry 0.
	/// </summary>
	private void UpdateListGraphics()
	{
		Vector3 checkVec = scrollableArea.transform.localPosition - scrollUIStartPos;
		
		for(int i = 0; i < unusedContentItems.Count; i++)
		{
			Vector3 tempVec = unusedContentItems[i].transform.localPosition;
			
			Vector3 result = tempVec + checkVec;
			
			Vector3 res = tempVec;
			
			switch(dragDir)
			{
				case eScrolUIDragDir.Horizontal:
					if(result.x >= itemStride)
					{
						res.x -= itemStride * maxVisibleItems;
						
						int index = -Mathf.CeilToInt(res.x / itemStride);
						// An item wrapped past either end of the list is still moved but keeps its
						// old data.
						if ( index < infoList.Count )
							CustomizeListObject(unusedContentItems[i],index);
					}
					else if(result.x < -(itemStride * maxVisibleItems - itemStride))
					{
						res.x += itemStride * maxVisibleItems;
						
						int index = -Mathf.CeilToInt(res.x / itemStride);
						if ( index >= 0 )
							CustomizeListObject(unusedContentItems[i],index);
					}
					break;
				case eScrolUIDragDir.Vertical:
					if(result.y >= itemStride)
					{
						res.y -= itemStride * maxVisibleItems;
						
						int index = -Mathf.CeilToInt(res.y / itemStride);
			            if ( index < infoList.Count )
			                CustomizeListObject(unusedContentItems[i],index);
			
					}
					else if(result.y < -(itemStride * maxVisibleItems - itemStride))
					{
						res.y += itemStride * maxVisibleItems;
						
						int index = -Mathf.CeilToInt(res.y / itemStride);
			            if ( index >= 0 )
			                CustomizeListObject(unusedContentItems[i],index);
			         
					}
					break;
			}
			
			// Both cases move items and rebind their data for the new slot.
			unusedContentItems[i].transform.localPosition = res;
        }
	}
	
	/// <summary>
	/// Uses the overload with a target only when a target object was supplied.
	/// </summary>
	private void CustomizeListObject ( ScrollUIItem _contentRoot, int _index )
    {
		if(targetObj != null)
			_contentRoot.SetScrollInfo(_index , infoList[_index] , targetObj );	
		else
        	_contentRoot.SetScrollInfo(_index , infoList[_index] );	
    }
}
