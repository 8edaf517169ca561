// Stand-in for NGUI's UISpriteAnimation: keeps the frame name prefix; there are no atlas frames to cycle.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	string mPrefix = "";

	public string namePrefix
	{
		get { return mPrefix; }
		set { mPrefix = value; }
	}
}
