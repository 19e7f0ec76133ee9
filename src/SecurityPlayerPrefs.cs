using UnityEngine;

/// <summary>
/// The stored strings of the saved values in PlayerPrefs (kept plain).
/// </summary>
public static class SecurityPlayerPrefs
{
	/// <summary>
	/// The stored string of a key, empty when the key holds nothing.
	/// </summary>
	public static string GetRawValue(string key)
	{
		return PlayerPrefs.GetString(key, string.Empty);
	}

	/// <summary>
	/// Stores the string of a key; the cached value of the key is dropped so the next read takes it.
	/// </summary>
	public static void SetRawValue(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		UserDataManager.Invalidate(key);
	}
}
