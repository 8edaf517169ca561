// Stand-in for the asset-bundle manager's BundleBuildState: one entry of the bundle list.
public class BundleBuildState
{
	public string bundleName;
}
