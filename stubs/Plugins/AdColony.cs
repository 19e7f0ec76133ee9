// Stands in for the AdColony video ads SDK: a video is always available and always plays to the end.
public static class AdColony
{
	public delegate void VideoFinishedDelegate(bool ad_shown);

	public static VideoFinishedDelegate OnVideoFinished;

	public static void Configure(string version, string appId, params string[] zoneIds)
	{
		PluginCalls.Record("AdColony.Configure(" + appId + ")");
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return true;
	}

	public static void ShowVideoAd(string zoneId)
	{
		PluginCalls.Record("AdColony.ShowVideoAd(" + zoneId + ")");
		if (OnVideoFinished != null)
		{
			OnVideoFinished(true);
		}
	}
}
