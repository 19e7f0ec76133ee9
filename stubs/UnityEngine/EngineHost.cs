// Stand-in for the Unity engine: the player loop that the host and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal sealed class Calls
		{
			public Func<MonoBehaviour, object> Awake, Start, Update;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
		static MonoBehaviour[] snapshot = new MonoBehaviour[0];
		static bool liveChanged;
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Coroutine> routineBuf = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<Type, Calls> callCache = new Dictionary<Type, Calls>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		static bool loading, inFrame;
		static int tick;

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }
		internal static bool InFrame { get { return inFrame; } }

		/// <summary>Destroys every object and clears registrations, input, time and application state; reloads PlayerPrefs.</summary>
		public static void Reset()
		{
			foreach (var mb in live.ToArray()) if (mb.running) Deactivate(mb);
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			objects.Clear();
			live.Clear();
			liveChanged = true;
			routines.Clear();
			pendingDestroy.Clear();
			loading = inFrame = false;
			QuitRequested = false;
			Resources.Clear();
			Input.Clear();
			Time.Reset();
			Application.Reset();
			Advertisements.Advertisement.Reset();
			Camera.mainCamera = null;
			// The fixed seed makes Random repeat the same sequence after every Reset, where Unity
			// seeds itself differently on each run.
			Random.InitState(12345);
			PlayerPrefs.Load();
		}

		/// <summary>Until EndLoad, new components get no Awake (the scene's fields are wired first).</summary>
		public static void BeginLoad() { loading = true; }
		public static void EndLoad()
		{
			loading = false;
			foreach (var mb in live.ToArray())
				if (!mb.destroyed && mb.go.activeH) Activate(mb);
		}

		/// <summary>One frame: time, fixed steps' coroutines, Start, Update, coroutines, end of frame, destroys, input reset.</summary>
		public static void Frame(float dt)
		{
			inFrame = true;
			Time.Advance(dt);
			double frameTime = Time.timeD;
			// Every fixed step that fits is run; for example, Frame(1f) at the default 0.02 runs
			// 50. Unity caps how far one frame advances at Time.maximumDeltaTime, and this
			// deltaTime is never capped.
			while (Time.fixedTimeD + Time.fixedDeltaTime <= frameTime + 1e-6)
			{
				Time.SetFixedStep(true);
				RunRoutines(0);
				Time.SetFixedStep(false);
			}
			foreach (var mb in Snapshot())
				if (mb.running && !mb.started) { mb.started = true; Call(mb, mb.calls.Start); }
			foreach (var mb in Snapshot()) if (mb.running && mb.started) Call(mb, mb.calls.Update);
			RunRoutines(1);
			RunRoutines(2);
			// Destroys happen after the end-of-frame coroutines, so those coroutines still see an
			// object destroyed this frame as alive; Unity finishes destruction before rendering,
			// ahead of WaitForEndOfFrame.
			for (int i = 0; i < pendingDestroy.Count; i++)
				if (pendingDestroy[i].Value <= Time.timeD) { var o = pendingDestroy[i].Key; pendingDestroy.RemoveAt(i--); Kill(o); }
			Input.EndFrame();
			inFrame = false;
			PlayerPrefs.Flush();
		}

		/// <summary>Runs frames until that much simulated time has passed or quit is requested.</summary>
		public static void Run(float seconds, float dt = 0.1f)
		{
			double end = Time.realD + seconds - 1e-6;
			while (Time.realD < end && !QuitRequested) Frame(dt);
		}

		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
		/// <summary>Sets (or replaces) the one touch; a Began touch lasts one frame.</summary>
		public static void SetTouch(Vector2 position, TouchPhase phase)
		{
			Input.touchList.Clear();
			Input.touchList.Add(new Touch { position = position, phase = phase });
		}
		public static void ClearTouches() { Input.touchList.Clear(); }
		public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }
		public static void SetMouse(Vector3 position, bool down) { Input.mousePosition = position; Input.mouseDown = down; }

		static MonoBehaviour[] Snapshot()
		{
			if (liveChanged) { snapshot = live.ToArray(); liveChanged = false; }
			return snapshot;
		}

		internal static void Adopt(GameObject g)
		{
			g.inScene = true;
			objects.Add(g);
			foreach (var c in g.comps) if (c is MonoBehaviour mb) AddBehaviour(mb, false);
			foreach (var ch in g.transform.children) Adopt(ch.gameObject);
		}

		internal static void Unadopt(GameObject g)
		{
			g.inScene = false;
			g.activeH = false;
			objects.Remove(g);
			foreach (var c in g.comps) if (c is MonoBehaviour mb) { live.Remove(mb); liveChanged = true; }
			foreach (var ch in g.transform.children) Unadopt(ch.gameObject);
		}

		internal static void AddBehaviour(MonoBehaviour mb, bool activate)
		{
			mb.calls = CallsFor(mb.GetType());
			live.Add(mb);
			liveChanged = true;
			if (activate && mb.go.activeH) Activate(mb);
		}

		/// <summary>Awake on first activation; it runs while enabled.</summary>
		internal static void Activate(MonoBehaviour mb)
		{
			if (loading) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, mb.calls.Awake); }
			if (mb.enabled && !mb.destroyed && mb.go.activeH) mb.running = true;
		}

		internal static void Deactivate(MonoBehaviour mb, bool stopRoutines = true)
		{
			if (stopRoutines) StopRoutines(mb, r => true);
			mb.running = false;
		}

		internal static void QueueDestroy(Object o, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, double>(o, Time.timeD + delay));
		}

		/// <summary>
		/// Destroying a Transform is ignored without a word here; Unity also keeps it but logs an
		/// error pointing to the GameObject.
		/// </summary>
		internal static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				KillTree(g);
				g.transform.parentTm?.children.Remove(g.transform);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb) { Deactivate(mb); Forget(mb); }
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else if (!(o is Component)) o.destroyed = true;
		}

		static void KillTree(GameObject g)
		{
			if (g.destroyed) return;
			var comps = g.comps.ToArray();
			foreach (var c in comps) if (c is MonoBehaviour mb) Deactivate(mb);
			foreach (var ch in g.transform.children.ToArray()) KillTree(ch.gameObject);
			foreach (var c in comps) { c.destroyed = true; if (c is MonoBehaviour mb) Forget(mb); }
			g.destroyed = true;
			objects.Remove(g);
		}

		static void Forget(MonoBehaviour mb)
		{
			mb.running = false;
			live.Remove(mb);
			liveChanged = true;
		}

		static void Call(MonoBehaviour mb, Func<MonoBehaviour, object> f)
		{
			if (f == null) return;
			try
			{
				if (f(mb) is IEnumerator e) mb.StartCoroutine(e);
			}
			catch (Exception ex) { Debug.LogException(ex); }
		}

		static Calls CallsFor(Type type)
		{
			if (!callCache.TryGetValue(type, out var c))
				callCache[type] = c = new Calls { Awake = Find(type, "Awake"), Start = Find(type, "Start"), Update = Find(type, "Update") };
			return c;
		}

		/// <summary>A compiled call of the parameterless method of that name (any access, nearest class first).</summary>
		static Func<MonoBehaviour, object> Find(Type type, string name)
		{
			for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) continue;
				var p = Expression.Parameter(typeof(MonoBehaviour));
				Expression call = Expression.Call(Expression.Convert(p, t), m);
				call = m.ReturnType == typeof(void) ? Expression.Block(call, Expression.Constant(null)) : Expression.Convert(call, typeof(object));
				return Expression.Lambda<Func<MonoBehaviour, object>>(call, p).Compile();
			}
			return null;
		}

		/// <summary>Calls a method by name (with or without its one argument), as SendMessage does.</summary>
		internal static object CallByName(MonoBehaviour mb, string name, object arg)
		{
			var type = mb.GetType();
			if (!methodCache.TryGetValue((type, name), out var m))
			{
				for (var t = type; m == null && t != null; t = t.BaseType)
					foreach (var c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (c.Name == name && c.GetParameters().Length <= 1) { m = c; break; }
				methodCache[(type, name)] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.go.activeH)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, tick = tick };
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (var c in routines) if (c.owner == owner && match(c)) c.done = true;
		}

		static void Step(Coroutine c)
		{
			object cur;
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					var p = c.waiter;
					if (p != null && p.wait == c && !p.done) Step(p);
					return;
				}
				cur = c.routine.Current;
			}
			catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
			if (c.done) return;
			if (cur is IEnumerator nested) cur = c.owner.StartCoroutine(nested);
			if (cur is Coroutine co) co.waiter = c;
			c.tick = tick;
			c.wait = cur;
			if (cur is WaitForSeconds w) c.until = Time.Now + w.seconds;
		}

		/// <summary>Resumes the coroutines waiting for this phase: 0 fixed step, 1 after Update, 2 end of frame.</summary>
		static void RunRoutines(int phase)
		{
			int t = ++tick;
			routineBuf.Clear();
			routineBuf.AddRange(routines);
			foreach (var c in routineBuf)
			{
				if (c.done || c.tick >= t) continue;
				var w = c.wait;
				int p = w is WaitForFixedUpdate ? 0 : w is WaitForEndOfFrame ? 2 : 1;
				if (p != phase) continue;
				if (w is WaitForSeconds ? Time.Now < c.until - 1e-6
					: w is Coroutine co ? !co.done
					: w is WWW www && !www.isDone) continue;
				Step(c);
			}
			routines.RemoveAll(c => c.done);
		}
	}
}
