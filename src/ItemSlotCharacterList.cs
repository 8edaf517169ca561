/*
 * Holds an inspector-assigned list of ItemSlotCharacter slots; it has no behavior.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemSlotCharacterList : MonoBehaviour
{
    public List<ItemSlotCharacter> slotCharaList = new List<ItemSlotCharacter>();
}
