// Stand-in for the prefab files of the game's project: asset names whose component class has another name.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class PrefabTable
	{
		// asset name (last path segment) -> class name. Without an entry the class is the one named like the asset,
		// or, if none is, the one named like the asset without a trailing "_<digits>".
		internal static readonly Dictionary<string, string> Classes = new Dictionary<string, string>
		{
			{ "PopupSellItemUI_2", "PopupSellItemUI" },
		};
	}
}
