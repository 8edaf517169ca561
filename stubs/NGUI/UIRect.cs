// Stand-in for NGUI's UIRect: the common base of widgets and panels; each keeps its own alpha.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}
