// Stands in for the iOS Native plugin's iCloud key-value store: values kept in icloud.json in the snapshots folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class ISN_Result
{
	public bool IsSucceeded;

	public ISN_Result(bool isSucceeded)
	{
		IsSucceeded = isSucceeded;
	}
}

public class iCloudData
{
	public string key;
	public string stringValue;

	public bool IsEmpty { get { return stringValue == null; } }
}

public class iCloudManager : MonoBehaviour
{
	public static event Action<ISN_Result> OnCloudInitAction;
	public static event Action<iCloudData> OnCloudDataReceivedAction;

	public static iCloudManager Instance { get { return SA_Singleton<iCloudManager>.instance; } }

	static string DataFile { get { return Path.Combine(GooglePlaySavedGamesManager.Folder, "icloud.json"); } }

	public void init()
	{
		PluginCalls.Record("iCloudManager.init");
		StartCoroutine(GooglePlaySavedGamesManager.NextFrame(() =>
		{
			if (OnCloudInitAction != null)
			{
				OnCloudInitAction(new ISN_Result(true));
			}
		}));
	}

	public void setString(string key, string value)
	{
		PluginCalls.Record("iCloudManager.setString(" + key + ")");
		Dictionary<string, string> values = Read();
		values[key] = value;
		Directory.CreateDirectory(GooglePlaySavedGamesManager.Folder);
		File.WriteAllText(DataFile, JsonSerializer.Serialize(values));
	}

	public void requestDataForKey(string key)
	{
		PluginCalls.Record("iCloudManager.requestDataForKey(" + key + ")");
		StartCoroutine(GooglePlaySavedGamesManager.NextFrame(() =>
		{
			string value;
			Read().TryGetValue(key, out value);
			if (OnCloudDataReceivedAction != null)
			{
				OnCloudDataReceivedAction(new iCloudData { key = key, stringValue = value });
			}
		}));
	}

	static Dictionary<string, string> Read()
	{
		return File.Exists(DataFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(DataFile)) : new Dictionary<string, string>();
	}
}
