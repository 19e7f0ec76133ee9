using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, runs it, and plays the typed commands (one a line) as the player's
/// touches, keys and button clicks. The prefs file comes from PLAYERPREFS_PATH.
/// </summary>
public static class Program
{
	const float DT = 0.1f;
	const string USAGE = "commands: tap | shake | drag | key <KeyCode> | click <object>[#n] <Method> [argument] | wait <seconds> | screen | quit";

	public static void Main()
	{
		GameScene.Build();
		EngineHost.Run(0.5f, DT);

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit")
				break;
			try
			{
				Execute(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception: " + (e is TargetInvocationException ? e.InnerException : e));
			}
		}
	}

	/// <summary>Plays one typed command (tests type theirs through here too).</summary>
	public static void Execute(string line)
	{
		string[] a = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return;
		KeyCode key;
		float seconds;
		if (a[0] == "tap")
		{
			EngineHost.SetTouch(new Vector2(Screen.width / 2f, Screen.height / 2f), TouchPhase.Began);
			GirlManager.Instance.Current.attack.Attack();
			EngineHost.Frame(DT);
			EngineHost.ClearTouches();
		}
		else if (a[0] == "shake")
		{
			EngineHost.SetAcceleration(new Vector3(0f, 10f, 0f));
			EngineHost.Frame(DT);
			EngineHost.SetAcceleration(Vector3.zero);
		}
		else if (a[0] == "drag")
		{
			GameObject man = GirlManager.Instance.Current.gameObject;
			Vector3 from = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f), to = from + Vector3.up * Screen.height / 3f;
			EngineHost.SetMouse(from, true);
			man.SendMessage("OnMouseDown");
			EngineHost.SetMouse(to, true);
			man.SendMessage("OnMouseDrag");
			EngineHost.SetMouse(to, false);
			man.SendMessage("OnMouseUp");
			EngineHost.Frame(DT);
		}
		else if (a[0] == "key" && a.Length > 1 && Enum.TryParse(a[1], true, out key))
		{
			// Down for one frame, then up for the next: what the key opened has had its Start by then.
			EngineHost.PressKey(key);
			EngineHost.Frame(DT);
			EngineHost.Frame(DT);
		}
		else if (a[0] == "click" && a.Length > 2)
		{
			Click(a[1], a[2], a.Length > 3 ? a[3] : null);
		}
		else if (a[0] == "wait" && a.Length > 1 && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
		{
			EngineHost.Run(seconds, DT);
		}
		else if (a[0] == "screen")
		{
			foreach (GameObject go in All())
			{
				Text text = go.GetComponent<Text>();
				if (text != null && text.isActiveAndEnabled)
					Console.WriteLine("{0}: {1}", go.name, text.text.Replace("\n", "\\n"));
			}
		}
		else
		{
			Console.WriteLine(USAGE);
		}
	}

	/// <summary>
	/// Calls the public method of the first component on the object, else on its parents, that has it, as a
	/// button's onClick does (static ones too); the argument goes to an int parameter when it parses, else to
	/// a string (or other simple) one. A button that is not interactable or not shown takes no click.
	/// </summary>
	static void Click(string name, string method, string argument)
	{
		GameObject go = Find(name);
		// With no such object, a public static method of the game's class of that name (e.g. GlobalManager.Check).
		Type type = go == null ? typeof(GirlManager).Assembly.GetType(name) : null;
		if (go == null && type == null)
		{
			Console.WriteLine("no object " + name);
			return;
		}

		Button button = go != null ? go.GetComponent<Button>() : null;
		if (button != null && !(button.interactable && go.activeInHierarchy))
		{
			Console.WriteLine("button " + name + " takes no click: " + (go.activeInHierarchy ? "not interactable" : "not shown"));
			return;
		}

		List<object> targets = new List<object>();
		if (go == null)
			targets.Add(null);
		for (Transform tm = go != null ? go.transform : null; tm != null; tm = tm.parent)
			targets.AddRange(tm.gameObject.GetComponents<Component>());
		foreach (object c in targets)
			foreach (MethodInfo m in (c != null ? c.GetType() : type).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
			{
				ParameterInfo[] p = m.GetParameters();
				int given = argument == null ? 0 : 1;
				if (m.Name != method || p.Length < given || (p.Length > given && !p[given].IsOptional))
					continue;

				object[] args = new object[p.Length];
				for (int i = 0; i < p.Length; i++)
					args[i] = p[i].DefaultValue;
				if (given > 0 && !Convert(argument, p[0].ParameterType, out args[0]))
					continue;
				m.Invoke(c, args);
				EngineHost.Frame(DT);
				return;
			}
		Console.WriteLine("no method " + method + " on " + name);
	}

	static bool Convert(string argument, Type type, out object value)
	{
		int n;
		value = type == typeof(string) ? argument : null;
		if (type == typeof(int) && int.TryParse(argument, out n))
			value = n;
		else if (value == null)
			try { value = System.Convert.ChangeType(argument, type, CultureInfo.InvariantCulture); } catch (Exception) { }
		return value != null;
	}

	/// <summary>
	/// The object of that name, inactive ones included: the first active one, else the first;
	/// "name#n" takes the n-th (from 0) of that name.
	/// </summary>
	static GameObject Find(string name)
	{
		int hash = name.LastIndexOf('#'), n = -1;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
			name = name.Substring(0, hash);

		List<GameObject> found = All().FindAll(go => go.name == name);
		if (n >= 0)
			return n < found.Count ? found[n] : null;
		GameObject active = found.Find(go => go.activeInHierarchy);
		return active != null ? active : found.Count > 0 ? found[0] : null;
	}

	/// <summary>Every object of the scene in hierarchy order.</summary>
	static List<GameObject> All()
	{
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject root in GameScene.Roots)
			if (root != null)
				Collect(root.transform, all);
		return all;
	}

	static void Collect(Transform tm, List<GameObject> all)
	{
		all.Add(tm.gameObject);
		for (int i = 0; i < tm.childCount; i++)
			Collect(tm.GetChild(i), all);
	}
}
