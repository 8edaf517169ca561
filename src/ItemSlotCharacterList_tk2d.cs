/*
 * Holds an inspector-assigned list of Transforms; it has no behavior of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemSlotCharacterList_tk2d : MonoBehaviour
{
    public List<Transform> tranCharaLsit = new List<Transform>();
}
