// Stands in for the Tapjoy SDK: event tracking (TapjoyUnity.Tapjoy) and the offerwall (TapjoyHandler, balance always 0).
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static void TrackEvent(string category, string name, string parameter1, string parameter2,
			string value1Name, long value1, string value2Name, long value2, string value3Name = null, long value3 = 0)
		{
			PluginCalls.Record(string.Format("Tapjoy.TrackEvent({0}, {1}, {2}, {3}, {4}={5}, {6}={7}, {8}={9})",
				category, name, parameter1, parameter2, value1Name, value1, value2Name, value2, value3Name, value3));
		}
	}
}

public class TapjoyHandler : UnityEngine.MonoBehaviour
{
	public static TapjoyHandler Instance { get { return SA_Singleton<TapjoyHandler>.instance; } }

	/// <summary>No offerwall points are ever earned here.</summary>
	public int Balance { get { return 0; } }

	public void Init(Action<int> onBalance)
	{
		PluginCalls.Record("TapjoyHandler.Init");
		onBalance(Balance);
	}

	public void ShowOfferwall()
	{
		PluginCalls.Record("TapjoyHandler.ShowOfferwall");
	}

	/// <summary>Nothing can be spent from a zero balance, so the callback gets 0.</summary>
	public void Spend(int amount, Action<int> onSpent)
	{
		PluginCalls.Record("TapjoyHandler.Spend(" + amount + ")");
		onSpent(0);
	}
}
