using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Typed saved values by key, kept in PlayerPrefs through SecurityPlayerPrefs and cached in memory.
/// Handlers of a key hear every new value, boxed in its own type.
/// </summary>
public static class UserDataManager
{
	public delegate void OnValueChanged(object value);

	private static Dictionary<string, object> cache = new Dictionary<string, object>();
	private static Dictionary<string, OnValueChanged> handlers = new Dictionary<string, OnValueChanged>();

	/// <summary>
	/// The romance pick.
	/// </summary>
	public static int SelectedGirl { get; set; }

	/// <summary>
	/// Seconds played.
	/// </summary>
	public static long PlayTime
	{
		get { return GetLong("key_play_time"); }
		set { SetLong("key_play_time", value); }
	}

	/// <summary>
	/// Time of the last second played, so a new session knows when the last one ended.
	/// </summary>
	public static long LastPlayedTime
	{
		get { return GetLong("key_last_played_time"); }
		set { SetLong("key_last_played_time", value); }
	}

	public static T Get<T>(string key, T defaultValue = default(T))
	{
		object value;
		if (cache.TryGetValue(key, out value) && value is T)
			return (T)value;

		string raw = SecurityPlayerPrefs.GetRawValue(key);
		if (raw.Length == 0)
			return defaultValue;

		T result = (T)Convert.ChangeType(raw, typeof(T), CultureInfo.InvariantCulture);
		cache[key] = result;
		return result;
	}

	public static void Set<T>(string key, T value)
	{
		SecurityPlayerPrefs.SetRawValue(key, Convert.ToString(value, CultureInfo.InvariantCulture));
		cache[key] = value;

		OnValueChanged handler;
		if (handlers.TryGetValue(key, out handler) && handler != null)
			handler(value);
	}

	public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
	public static void SetInt(string key, int value) { Set(key, value); }
	public static long GetLong(string key, long defaultValue = 0L) { return Get(key, defaultValue); }
	public static void SetLong(string key, long value) { Set(key, value); }

	public static void AddValueChangedHandler(string key, OnValueChanged handler)
	{
		OnValueChanged current;
		handlers.TryGetValue(key, out current);
		handlers[key] = current + handler;
	}

	/// <summary>
	/// Drops the cached value, so the next read takes the stored one.
	/// </summary>
	public static void Invalidate(string key)
	{
		cache.Remove(key);
	}

	/// <summary>
	/// Drops every cached value and handler (a new scene over reloaded PlayerPrefs).
	/// </summary>
	public static void Clear()
	{
		cache.Clear();
		handlers.Clear();
	}
}
