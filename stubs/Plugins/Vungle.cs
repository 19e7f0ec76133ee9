// Stands in for the Vungle video ads SDK: an ad is always available and always plays to the end.
using System;

public static class Vungle
{
	public static event Action onAdEndedEvent;

	public static void init(string androidAppId, string iosAppId)
	{
		PluginCalls.Record("Vungle.init(" + androidAppId + ")");
	}

	public static bool isAdvertAvailable()
	{
		return true;
	}

	public static void playAd(bool incentivized, string user)
	{
		PluginCalls.Record("Vungle.playAd(" + incentivized + ")");
		if (onAdEndedEvent != null)
		{
			onAdEndedEvent();
		}
	}
}
