/*
 * Two webview orientations: Portrait 0, LandScape 1.
 */
using UnityEngine;

public enum UniWebViewOrientation
{
	Portrait,
	LandScape
}
