// Stand-in for the Unity engine: input (touches, mouse, keys, accelerometer), set through EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Stationary }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static readonly List<Touch> touchList = new List<Touch>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool mouseDown, mouseWasDown;

		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 is tracked here and any other button gives false, unlike Unity, which also
		/// reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown && !mouseWasDown; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		public static Vector3 acceleration { get; internal set; }

		/// <summary>After a frame: key downs end, Began touches go.</summary>
		internal static void EndFrame()
		{
			keysDown.Clear();
			touchList.RemoveAll(t => t.phase == TouchPhase.Began);
			mouseWasDown = mouseDown;
		}

		internal static void Clear()
		{
			touchList.Clear();
			keysDown.Clear();
			mouseDown = mouseWasDown = false;
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
		}
	}
}
