using UnityEngine;

/// <summary>
/// The tk2d half of the status screen: the place the shown character stands and the character
/// itself, shared with Status_InfoUI.
/// </summary>
public class Status_InfoUI_tk2d : SYLayer
{
	public Transform tran;
	public SYUserScript userScript;
}
