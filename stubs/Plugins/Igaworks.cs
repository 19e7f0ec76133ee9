// Stands in for the IGAWorks SDK: analytics and the AdPopcorn offerwall; no reward ever arrives.
namespace IgaworksUnityPluginAOS
{
	public static class Common
	{
		public static void endSession()
		{
			PluginCalls.Record("IgaworksUnityPluginAOS.Common.endSession");
		}
	}
}

public class IgaworksManager : UnityEngine.MonoBehaviour
{
	public static IgaworksManager Instance { get { return SA_Singleton<IgaworksManager>.instance; } }

	public static void Retention(string group, string activity)
	{
		PluginCalls.Record("IgaworksManager.Retention(" + group + ", " + activity + ")");
	}

	public static void FirstTimeExperience(string group, string activity)
	{
		PluginCalls.Record("IgaworksManager.FirstTimeExperience(" + group + ", " + activity + ")");
	}

	public static void Offerwall()
	{
		PluginCalls.Record("IgaworksManager.Offerwall");
	}

	public void UpdateReward()
	{
		PluginCalls.Record("IgaworksManager.UpdateReward");
	}

	public void GetReward()
	{
		PluginCalls.Record("IgaworksManager.GetReward");
	}
}
