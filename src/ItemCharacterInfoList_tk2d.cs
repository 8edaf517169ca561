/*
 * Holds two inspector-assigned lists, row objects and SYUserScript characters, with no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemCharacterInfoList_tk2d : MonoBehaviour
{
    public List<GameObject> objList = new List<GameObject>();
    public List<SYUserScript> characterList = new List<SYUserScript>();

}
