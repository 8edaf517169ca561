// Stand-in for Soomla's SoomlaStore: keeps the game's store assets and reports the store initialised.
namespace Soomla.Store
{
	public static class SoomlaStore
	{
		internal static IStoreAssets Assets;

		// Called from the manager's Awake after it has subscribed, so the event is raised at once.
		public static void Initialize(IStoreAssets storeAssets)
		{
			Assets = storeAssets;
			if (StoreEvents.OnSoomlaStoreInitialized != null)
				StoreEvents.OnSoomlaStoreInitialized();
		}
	}
}
