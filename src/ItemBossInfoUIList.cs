/*
 * Holds the boss card components of one page, which Raid_BeastUI.SetLoadBossSlot fills by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemBossInfoUIList : MonoBehaviour 
{
    public List<ItemBossInfoUI> bossInfoUIList = new List<ItemBossInfoUI>();
}
