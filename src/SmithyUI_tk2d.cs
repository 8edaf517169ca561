/*
 * Layer holding the transform that tk2d character pages hang under.
 */
using UnityEngine;

public class SmithyUI_tk2d : SYLayer
{
    public Transform tranPage;
}
