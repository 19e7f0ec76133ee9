// Stands in for the Android Native plugin: analytics, notifications, Google Play games and saved games (snapshots kept as files).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class SA_Singleton<T> where T : MonoBehaviour, new()
{
	static T _instance;

	/// <summary>Made on first use on its own object, and again after that object is destroyed.</summary>
	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}
}

public class AndroidGoogleAnalytics : MonoBehaviour
{
	public void SendView(string screen)
	{
		PluginCalls.Record("AndroidGoogleAnalytics.SendView(" + screen + ")");
	}

	public void SendEvent(string category, string action, string label, long value = 0, string key = null, string keyValue = null)
	{
		PluginCalls.Record(string.Format("AndroidGoogleAnalytics.SendEvent({0}, {1}, {2}, {3}, {4}={5})", category, action, label, value, key, keyValue));
	}
}

public class AndroidNotificationManager : MonoBehaviour
{
	/// <summary>
	/// Only records the call; no notification is scheduled, unlike the plugin.
	/// </summary>
	public void ScheduleLocalNotification(string title, string message, int seconds)
	{
		PluginCalls.Record(string.Format("AndroidNotificationManager.ScheduleLocalNotification({0}, {1}, {2})", title, message, seconds));
	}
}

public class GooglePlayerTemplate
{
	public string playerId = "local-player";
}

public class GooglePlayManager : MonoBehaviour
{
	public GooglePlayerTemplate player = new GooglePlayerTemplate();

	/// <summary>
	/// Only records the id; no achievement is unlocked on Google Play Games as the plugin does.
	/// </summary>
	public void UnlockAchievementById(string id)
	{
		PluginCalls.Record("GooglePlayManager.UnlockAchievementById(" + id + ")");
	}
}

public class GooglePlayResult
{
	public bool isSuccess;

	public GooglePlayResult(bool isSuccess)
	{
		this.isSuccess = isSuccess;
	}
}

public class GP_SnapshotMeta
{
	public string Title;
	/// <summary>Milliseconds since 1970 (UTC).</summary>
	public long LastModifiedTimestamp;
}

public class GP_Snapshot
{
	public GP_SnapshotMeta meta;
	public byte[] bytes;

	public string stringData { get { return Encoding.UTF8.GetString(bytes); } }
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
	public GP_Snapshot Snapshot;

	public GP_SpanshotLoadResult(GP_Snapshot snapshot) : base(snapshot != null)
	{
		Snapshot = snapshot;
	}
}

/// <summary>
/// Snapshot "name" is kept as name.snapshot (the data) in the snapshots folder beside the PlayerPrefs
/// file. Results arrive on the next frame, as from the service.
/// </summary>
public class GooglePlaySavedGamesManager : MonoBehaviour
{
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
	public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;

	public List<GP_SnapshotMeta> AvailableGameSaves = new List<GP_SnapshotMeta>();

	public static string Folder
	{
		get { return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.Path)), "snapshots"); }
	}

	public void LoadAvailableSavedGames()
	{
		PluginCalls.Record("GooglePlaySavedGamesManager.LoadAvailableSavedGames");
		StartCoroutine(NextFrame(() =>
		{
			AvailableGameSaves = new List<GP_SnapshotMeta>();
			if (Directory.Exists(Folder))
			{
				string[] files = Directory.GetFiles(Folder, "*.snapshot");
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					AvailableGameSaves.Add(ReadMeta(Path.GetFileNameWithoutExtension(file)));
				}
			}
			if (ActionAvailableGameSavesLoaded != null)
			{
				ActionAvailableGameSavesLoaded(new GooglePlayResult(true));
			}
		}));
	}

	public void LoadSpanshotByName(string name)
	{
		PluginCalls.Record("GooglePlaySavedGamesManager.LoadSpanshotByName(" + name + ")");
		StartCoroutine(NextFrame(() =>
		{
			string file = Path.Combine(Folder, name + ".snapshot");
			GP_Snapshot snapshot = File.Exists(file) ? new GP_Snapshot { meta = ReadMeta(name), bytes = File.ReadAllBytes(file) } : null;
			if (ActionGameSaveLoaded != null)
			{
				ActionGameSaveLoaded(new GP_SpanshotLoadResult(snapshot));
			}
		}));
	}

	/// <summary>
	/// Description, cover image and played time are ignored here and only the data is written,
	/// while the plugin stores them with the snapshot on Google Play.
	/// </summary>
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string data, long playedTime)
	{
		PluginCalls.Record("GooglePlaySavedGamesManager.CreateNewSnapshot(" + name + ")");
		Directory.CreateDirectory(Folder);
		File.WriteAllText(Path.Combine(Folder, name + ".snapshot"), data);
		GP_Snapshot snapshot = new GP_Snapshot { meta = ReadMeta(name), bytes = Encoding.UTF8.GetBytes(data) };
		StartCoroutine(NextFrame(() =>
		{
			if (ActionGameSaveResult != null)
			{
				ActionGameSaveResult(new GP_SpanshotLoadResult(snapshot));
			}
		}));
	}

	/// <summary>
	/// Only records the call and shows nothing, unlike the plugin, which opens the Google Play
	/// saved games screen.
	/// </summary>
	public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton, bool allowDelete)
	{
		PluginCalls.Record("GooglePlaySavedGamesManager.ShowSavedGamesUI(" + title + ")");
	}

	static GP_SnapshotMeta ReadMeta(string name)
	{
		return new GP_SnapshotMeta
		{
			Title = name,
			LastModifiedTimestamp = new DateTimeOffset(File.GetLastWriteTimeUtc(Path.Combine(Folder, name + ".snapshot"))).ToUnixTimeMilliseconds()
		};
	}

	internal static IEnumerator NextFrame(Action action)
	{
		yield return null;
		action();
	}
}
