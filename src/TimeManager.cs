using System;
using UnityEngine;

/// <summary>
/// The game clock in Unix seconds: synced from the real clock when the scene wakes, then moved by
/// game time. Calls the timer handlers once a second and counts the play time.
/// </summary>
public class TimeManager : MonoBehaviour
{
	public enum TimeFormat
	{
		DateTime,
	}

	private static long syncedTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

	private Action<long> onTimer;
	private Action<long> afterSync;
	private float elapsed;
	private bool synced;

	public static TimeManager Instance { get; private set; }

	public static long CurrentTime
	{
		get { return syncedTime + (long)Time.realtimeSinceStartup; }
	}

	void Awake()
	{
		Instance = this;
		syncedTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (long)Time.realtimeSinceStartup;
	}

	void Update()
	{
		// The sync callbacks run on the first frame, after every Start has added its own.
		if (!synced)
		{
			synced = true;
			if (afterSync != null)
				afterSync(CurrentTime);
		}

		elapsed += Time.deltaTime;
		while (elapsed >= 1f)
		{
			elapsed -= 1f;
			UserDataManager.PlayTime++;
			UserDataManager.LastPlayedTime = CurrentTime;
			AppData.UpdatePlayTime(1);
			if (onTimer != null)
				onTimer(CurrentTime);
		}
	}

	public void AddTimerHandler(Action<long> handler)
	{
		onTimer += handler;
	}

	/// <summary>
	/// Adds a callback run with the current time after each sync.
	/// </summary>
	public void AfterEverySync(Action<long> handler)
	{
		afterSync += handler;
	}

	private static DateTime ToDateTime(long time, bool local)
	{
		DateTimeOffset date = DateTimeOffset.FromUnixTimeSeconds(time);
		return local ? date.LocalDateTime : date.UtcDateTime;
	}

	/// <summary>
	/// The date as yyyyMMdd, e.g. 20151026.
	/// </summary>
	public static int GetDate(long time, bool local)
	{
		DateTime date = ToDateTime(time, local);
		return date.Year * 10000 + date.Month * 100 + date.Day;
	}

	/// <summary>
	/// Minutes of a span of seconds: all of them when total, otherwise those past the hour.
	/// </summary>
	public static long GetMinute(long time, bool total = true)
	{
		return total ? time / 60 : time / 60 % 60;
	}

	public static long GetSecond(long time)
	{
		return time % 60;
	}

	public static string ToString(long time, TimeFormat format, bool local)
	{
		return ToDateTime(time, local).ToString("yyyy-MM-dd HH:mm:ss");
	}
}
