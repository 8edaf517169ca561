/*
 * Holds inspector-assigned ItemCharacterInfo rows in a list, with no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemCharacterInfoList : MonoBehaviour
{
    public List<ItemCharacterInfo> charaList = new List<ItemCharacterInfo>();

}
