/*
 * Base UI layer that reparents, instantiates, searches and destroys children, and offsets UIPanel
 * depths across a subtree. Depth offsets rest on m_DepthList. getOriginalDepth records the first
 * depth seen for each panel object, and replaceChildDepth adds the offset to that recorded value,
 * so repeated calls do not stack. addChild chains instantiation, reparenting and this offsetting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SYLayer : MonoBehaviour {
	private Dictionary<GameObject, int> m_DepthList = new Dictionary<GameObject, int>(); 
	
	public SYLayer()
	{
		
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public virtual void init()
	{
	}

	public virtual void init(Dictionary<string, object> _dic)
	{
	}

	/// <summary>
	/// Returns the cached depth if there is one. Otherwise it caches and returns the panel's
	/// current depth, or returns -1 and caches nothing when the object has no UIPanel.
	/// </summary>
	public int getOriginalDepth(GameObject _child)
	{
		if (m_DepthList.ContainsKey(_child) == true )
		{
			return m_DepthList[_child];
		}
		
		UIPanel 	_panelScript	= _child.GetComponent<UIPanel>();
		
		if (_panelScript != null)
		{
			m_DepthList[_child] = _panelScript.depth;
			return _panelScript.depth;
		}
		
		return -1;
	}

	public int getDepth(GameObject _child)
	{
		UIPanel 	_panelScript	= _child.GetComponent<UIPanel>();
		
		if (_panelScript != null)
		{
			return _panelScript.depth;
		}
		
		return -1 ;
	}

	/// <summary>
	/// Sets every panel in the subtree to its original depth plus parent_depth. For example,
	/// original 2 with offset 10 gives 12, and a second call with 10 still gives 12, not 22.
	/// </summary>
	public void replaceChildDepth(GameObject _child, int parent_depth)
	{
		int _orgDepth	= getOriginalDepth(_child);
		
		if (_orgDepth != -1)
		{
			_child.GetComponent<UIPanel>().depth	= _orgDepth + parent_depth;
		}
		
		for(int i=0; i<_child.transform.childCount; i++)
		{
			GameObject		_obj	= _child.transform.GetChild(i).gameObject;
			replaceChildDepth(_obj, parent_depth);
			
			int childDepth	= getOriginalDepth(_obj);
			
			if (childDepth != -1)
			{
				_obj.GetComponent<UIPanel>().depth	= childDepth + parent_depth ;
			}
		}
		
	}
	
	/// <summary>
	/// The parent's own original depth is the offset, so a parent at 5 becomes 10 and a child at 1
	/// becomes 6; a parent without a panel changes nothing.
	/// </summary>
	public void replaceChildDepthWithMe(GameObject parent)
	{
		int	parent_depth	= getOriginalDepth(parent);
		
		if (parent_depth == -1)
		{
			return;
		}
		
		replaceChildDepth(parent, parent_depth);
	}

	public void setParent(Transform parent, GameObject _child)
	{
		// Assigning Transform.parent keeps the world position, so local position and scale are
		// saved first and restored after, keeping their values under the new parent.
		Vector3		_position	= _child.transform.localPosition;
		Vector3		_scale		= _child.transform.localScale;
		
		_child.transform.parent			= parent;
		_child.transform.localPosition	= _position;
		_child.transform.localScale		= _scale;
	}
	
	public void addChildObject(GameObject _child)
	{
		Vector3		_position	= _child.transform.localPosition;
		Vector3		_scale		= _child.transform.localScale;
		
		_child.transform.parent			= transform;
		_child.transform.localPosition	= _position;
		_child.transform.localScale		= _scale;
	}
	
	
	public GameObject addChild(Object child, int parent_depth = 0)
	{
		GameObject		_child			= Object.Instantiate(child) as GameObject;
		addChildObject(_child);
		
		// Zero means no explicit offset, so the layer's own current panel depth is used; if the
		// layer has no panel, depths stay as instantiated.
		if (parent_depth != 0)
		{
			replaceChildDepth(_child, parent_depth);
		}
		else
		{
			UIPanel 	_panelScript	= gameObject.GetComponent<UIPanel>();
			
			if (_panelScript != null)
				replaceChildDepth(_child, _panelScript.depth);
		}
		
		
		return _child ;
	}

	public GameObject addChild(GameObject child, float x, float y)
	{
		// The clone has no parent yet, so addChildObject keeps its world position as the local
		// one: a layer at x 100 with x 5 gives local x 105.
		GameObject		_child			= Object.Instantiate(child, transform.position + new Vector3(x, y, 0), transform.rotation) as GameObject;
		addChildObject(_child);
		
		return _child ;
	}

	public int findTopDepth(Transform _trans = null)
	{
		int		_topDepth	= 0;
		
		if (_trans == null)
		{
			_trans	= this.transform;
		}
		
		UIPanel 	_panelScript	= _trans.gameObject.GetComponent<UIPanel>();
		if (_panelScript != null)
		{
			_topDepth	= _panelScript.depth;
		}
		
		for(int i=0; i < _trans.childCount; i ++)
		{
			GameObject		_obj	= _trans.GetChild(i).gameObject;
			
			UIPanel 	_objScript	= _obj.GetComponent<UIPanel>();
			if (_objScript != null)
			{
				if (_topDepth < _objScript.depth)
				{
					_topDepth	= _objScript.depth;
				}
			}
			
			int		_topChildDepth	= findTopDepth(_obj.transform);
			
			if (_topDepth < _topChildDepth)
			{
				_topDepth	= _topChildDepth;
			}
		}
		
		return _topDepth ;
	}
	
	public bool findObject(GameObject obj, Transform parant_trans = null)
	{
		if (parant_trans == null)
		{
			parant_trans = this.transform;
		}
		
		if (gameObject.Equals(obj))
		{
			return true;
		}
		
		for(int i=0; i < parant_trans.childCount; i++)
		{
			GameObject		_child	= parant_trans.GetChild(i).gameObject;
			
			if (_child.Equals(obj))
			{
				return true;
			}
			
			if (findObject(obj, _child.transform))
			{
				return true;
			}
		}
		
		
		return false;
	}

	public void removeAllChild()
	{
		while(transform.childCount > 0)
		{
			Transform 		_trans	= transform.GetChild(0);
			// DestroyImmediate detaches the child at once, so childCount drops and index 0 always
			// names the next remaining child.
			DestroyImmediate(_trans.gameObject);
		}
	}
	
	public void removeChild(GameObject child)
	{
		DestroyImmediate(child);
	}
	
	public void removeChildDelay(float delay, GameObject child)
	{
		if (delay < 0)
		{
			return ;
		}
		
		if (delay == 0)
		{
			removeChild(child);
		}
		else
		{
			// Unity stops coroutines when this object is deactivated, for example by btnHide, so a
			// pending delayed removal is then dropped.
			StartCoroutine(C_removeObject(delay, child));
		}
		
	}
	
	private IEnumerator C_removeObject(float remove_delay, GameObject effect)
	{
		yield return new WaitForSeconds(remove_delay);
		
		removeChild(effect);
	}
	
	public void removeChildFromParent()
	{
		DestroyImmediate(gameObject);
	}

	public void btnHide()
	{
		gameObject.SetActive(false);
	}
	
	public void btnShow()
	{
		gameObject.SetActive(true);
	}
		
	public virtual bool OnHeaderBtnClick()
	{
		return true;
	}
}
