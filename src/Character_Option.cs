/*
 * Two character options with explicit values: Normal is 0 and Defense is 1.
 */
using UnityEngine;

public enum Character_Option
{
	Normal = 0,
	Defense = 1
}
