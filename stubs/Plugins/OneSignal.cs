// Stands in for the OneSignal push notification SDK.
public static class OneSignal
{
	public static void SendTag(string key, string value)
	{
		PluginCalls.Record("OneSignal.SendTag(" + key + ", " + value + ")");
	}
}
