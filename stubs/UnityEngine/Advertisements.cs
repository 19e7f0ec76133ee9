// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): always ready; a shown ad finishes at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool allowPrecache { get; set; }
		/// <summary>Zones shown, oldest first ("" for the default zone).</summary>
		public static readonly System.Collections.Generic.List<string> Shown = new System.Collections.Generic.List<string>();

		/// <summary>What a shown ad answers; only a test sets it to anything but Finished.</summary>
		public static ShowResult Answer = ShowResult.Finished;

		internal static void Reset() { Shown.Clear(); Answer = ShowResult.Finished; }
		public static void Initialize(string appId, bool testMode = false) { }
		public static bool isReady(string zoneId = null) { return true; }
		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			Shown.Add(zoneId ?? "");
			if (options != null && options.resultCallback != null) options.resultCallback(Answer);
		}
	}
}
