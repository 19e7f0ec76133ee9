// Stands in for the iOS Native plugin's iCloud key-value store, which this Android build never connects to: a request is only recorded.
public class ISN_Result
{
	public bool IsSucceeded;
}

public class iCloudData
{
	public string key;
	public string stringValue;

	public bool IsEmpty { get { return stringValue == null; } }
}

public class iCloudManager : UnityEngine.MonoBehaviour
{
	public static iCloudManager Instance { get { return SA_Singleton<iCloudManager>.instance; } }

	public void requestDataForKey(string key)
	{
		PluginCalls.Record("iCloudManager.requestDataForKey(" + key + ")");
	}
}
