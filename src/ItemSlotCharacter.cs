/*
 * Represents one character entry in a drag-and-drop list. SetCharacterItem fills the slot from a
 * CharacterUIInfo, or empties it when that is null, and OnSelectChara marks it as selected.
 * Dragging a filled, unselected slot spawns a character object near the pointer and hands it to
 * dragUI. Presses report the stored SYUserScript, or a release flag, to clickRecvTarget. Anything
 * dropped onto this slot is destroyed straight away rather than kept.
 */
using UnityEngine;

public class ItemSlotCharacter : DragUISlot
{
    public UILabel          labelnaem;
    public UILabel          labellevel;
    public UILabel          labelSelect;
    public GameObject       objSprite;
    public Transform        tk2dTran;
    
    /// <summary>
    /// A null characterInfo marks an empty slot, which ignores both presses and drags.
    /// </summary>
    CharacterUIInfo         characterInfo;
    SYUserScript            charaScript;
    int                     index;
    /// <summary>
    /// While true, dragging from this slot is blocked.
    /// </summary>
    bool                    select;

    //────────────────────────────────────────────────────────────────────────────────
    public override void init( DragUI _dragUI, GameObject _clickRecvTarget )
    {
        base.init(_dragUI, _clickRecvTarget);
    }
    
    //────────────────────────────────────────────────────────────────────────────────
    public void SetCharacterItem( int _index, CharacterUIInfo _characterInfo, Transform _tk2dTran, SYUserScript _charaScript )
    {
        index = _index;
        tk2dTran = _tk2dTran;
        charaScript = _charaScript;
        characterInfo = _characterInfo;
        
        // Selection is cleared each time the slot is refilled, so a reused slot never starts out
        // marked.
        select = false;

        if( characterInfo != null )
        {
            objSprite.SetActive( true );
            labellevel.gameObject.SetActive( true );
            labelnaem.gameObject.SetActive( true );
            labelnaem.text = characterInfo.name;
            labellevel.text = characterInfo.level.ToString();
        }
        else
        {
            objSprite.SetActive( false );
            labellevel.gameObject.SetActive( false );
            labelnaem.gameObject.SetActive( false );
        }
        
        labelSelect.gameObject.SetActive( false );
    }
    
    public void OnSelectChara( bool _select )
    {
        select = _select;
        labelSelect.gameObject.SetActive( _select );
    }

    //────────────────────────────────────────────────────────────────────────────────
    public override void SetItem(Transform _item)
    {
        // Dropped items are not kept: the transform goes through DestroyItem, which reports its
        // m_ID, and the field is then cleared.
        item = _item;
        
        DestroyItem(item);
        item = null;
    }

    public override void DestroyItem(Transform _item)
    {
        item = _item;
        if( null != clickRecvTarget )
        {
            if( item != null )
            {
                SYUserScript charaScript = item.gameObject.GetComponent<SYUserScript>();
                clickRecvTarget.SendMessage("OnDestroySlotChara", charaScript.m_ID, SendMessageOptions.DontRequireReceiver);
            }
        }
        base.DestroyItem(_item);
    }

    //────────────────────────────────────────────────────────────────────────────────
    protected override void OnPress (bool isDown)
    {
        base.OnPress(isDown);
        if( isDown && null != clickRecvTarget )
        {
            if( characterInfo != null )
            {
                // The SYUserScript sent here is the one given to SetCharacterItem, not one read
                // from item, and the check uses characterInfo rather than item.
                clickRecvTarget.SendMessage("OnDargUISlotClick", charaScript , SendMessageOptions.DontRequireReceiver);
            }
        }
        else if ( !isDown && null != clickRecvTarget )
        {
            if( characterInfo != null )
            {
                clickRecvTarget.SendMessage("OnDargUISlotClick", isDown , SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    //────────────────────────────────────────────────────────────────────────────────
    protected override void OnDrag( Vector2 _delta )
    {
        // Selected or empty slots ignore drags completely, so no object is spawned for them.
        if( select || characterInfo == null )
        {
            return;
        }

        // A character object is spawned only while drag is false; later OnDrag calls in the same
        // drag reuse what dragUI already holds.
        if( drag == false )
        {
            GameObject Obj = SYResourceManager.loadAssetResourcesGameObject( "spine_character", "CHARACTER" );
            SYUserScript script = Obj.GetComponent<SYUserScript>();
            script.initUI( characterInfo.id , characterInfo.jobId, characterInfo.level ,SYGameDataManager.Instance.CharacterInfo );
            Vector3 tempVector = TouchDefine.GetMousePos();
            Vector3 tempWorld =  SYSceneManager.Instance.m_CharacterCamera.ScreenCamera.ScreenToWorldPoint( tempVector );
            // Places the spawned character 50 world units below the pointer's world position.
            tempWorld.y -= 50;
            Obj.transform.localPosition = tempWorld;
            Obj.transform.localScale = Vector3.one;
            item = Obj.transform;
        }

        drag = true;
        
        // The spawned transform is handed to dragUI only once and then cleared here; after that
        // each OnDrag call only moves it by the delta.
        if( null != item )
        {
            dragUI.SelectItem( this, item ) ;
            item = null;
        }
        dragUI.DragItem( _delta );
    }

    /// <summary>
    /// Left empty so that a click does nothing on this slot.
    /// </summary>
    protected override void OnClick ()
    {
    }

    public CharacterUIInfo GetCharacterUIInfo()
    {
        return characterInfo;
    }
}
