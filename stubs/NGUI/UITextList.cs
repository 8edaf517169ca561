// Stand-in for NGUI's UITextList: only held as a field by the game; nothing is shown.
using UnityEngine;

public class UITextList : MonoBehaviour
{
}
