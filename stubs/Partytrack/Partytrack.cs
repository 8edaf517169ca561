// Stand-in for the Partytrack ad-tracking plugin: keeps the app id and key it is started with; payments are not sent anywhere.
public static class Partytrack
{
	private static int s_appId;
	private static string s_appKey;

	public static void start(int appId, string appKey)
	{
		s_appId = appId;
		s_appKey = appKey;
	}

	// No network: the payment report goes nowhere.
	public static void sendPayment(string itemName, int itemNum, string currency, int price)
	{
	}
}
