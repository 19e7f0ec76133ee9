using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprites of the atlases in Resources, each loaded once.
/// </summary>
public static class ResourceCache
{
	private static Dictionary<string, Object> cache = new Dictionary<string, Object>();

	public static T Load<T>(string atlas, string name) where T : Object
	{
		string path = atlas + "/" + name;
		Object asset;
		if (!cache.TryGetValue(path, out asset))
		{
			asset = Resources.Load<T>(path);
			cache[path] = asset;
		}
		return asset as T;
	}
}
