// Stands in for nothing outside: the shared record of what the SDK stand-ins in this folder were asked.
using System.Collections.Generic;
using UnityEngine;

public static class PluginCalls
{
	/// <summary>Every call made to a stand-in, oldest first, e.g. "OneSignal.SendTag(level, 5)".</summary>
	public static readonly List<string> Log = new List<string>();

	public static void Record(string call)
	{
		Log.Add(call);
		Debug.Log(call);
	}
}
