// Stand-in for the Unity engine loop and its static services (Time, Input, GUI, Screen, PlayerPrefs,
// Application, Debug), written from src/'s callers. Engine is what the host (example/) drives: it
// registers a scene builder per level name, marks prefabs, steps frames and reads the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Step = 0.05f;
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> sceneCache;
		internal static List<GameObject> Scene => sceneCache ??= objects.Where(g => g.ActiveInScene).ToList();
		public static IEnumerable<GameObject> Roots => Scene.Where(g => g.transform.parent == null);
		internal static List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<string> gui = new List<string>(), log = new List<string>();
		internal static string loadNext;
		static int frame;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Keeps an object and its children out of the scene, for Instantiate.
		public static GameObject Prefab(GameObject go)
		{
			foreach (var t in go.transform.Walk()) t.gameObject.prefab = true;
			sceneCache = null;
			return go;
		}

		public static void Load(string name)
		{
			Clear(false);
			Scenes[name]();
		}

		// Forgets the scene, the saved prefs and the clock, as a new run of the game.
		public static void Reset()
		{
			Clear(true);
			PlayerPrefs.prefs.Clear(); log.Clear(); gui.Clear();
			Time.time = 0; Time.timeScale = 1; Screen.fullScreen = false;
			Input.Set(new string[0], null);
		}

		static void Clear(bool prefabs)
		{
			foreach (var g in objects.Where(g => prefabs || !g.prefab).ToList()) Kill(g);
			sceneCache = null; loadNext = null;
			routines.Clear(); destroyQueue.Clear(); Physics.contacts.Clear();
		}

		internal static List<MonoBehaviour> Live() =>
			Scene.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed).ToList();

		static void Awaken(IEnumerable<MonoBehaviour> list)
		{
			foreach (var b in list.Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				Call(b, "Awake");
				Call(b, "Main");
			}
		}

		public static void Frame()
		{
			// Live() leaves out disabled behaviours, so they get no Awake here, whereas Unity
			// calls Awake on a disabled script once its object is active.
			Awaken(Live());
			foreach (var b in Live().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
			// Each frame takes a fixed 0.05 seconds and runs FixedUpdate exactly once before
			// Update; Unity runs FixedUpdate zero or more times per frame on its own fixed step.
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			frame++;
			Each("FixedUpdate");
			Physics.Simulate();
			Each("Update");
			foreach (var c in routines.ToList())
				if (!c.owner.destroyed && c.owner.gameObject.ActiveInScene && frame >= c.frame && Time.time >= c.wake) Advance(c);
			foreach (var a in Scene.SelectMany(g => g.components).OfType<Animation>().ToList()) a.Advance(Time.deltaTime);
			Each("LateUpdate");
			gui.Clear();
			GUI.matrix = Matrix4x4.identity;
			Each("OnGUI");
			foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				if (d.obj is GameObject g) Kill(g);
				else if (d.obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
				sceneCache = null;
			}
			if (loadNext != null) { var n = loadNext; loadNext = null; Load(n); }
		}

		static void Kill(GameObject g)
		{
			g.transform.parent?.children.Remove(g.transform);
			foreach (var t in g.transform.Walk()) { t.gameObject.destroyed = true; t.gameObject.components.ForEach(c => c.destroyed = true); objects.Remove(t.gameObject); }
		}

		static void Each(string method)
		{
			foreach (var b in Live())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.ActiveInScene) Call(b, method);
		}

		// What the player sees: this frame's GUI, each GUIText, and what was logged since the last look.
		public static string Text()
		{
			var lines = gui.Concat(Scene.SelectMany(g => g.components).OfType<GUIText>().Where(t => t.enabled).Select(t => t.text?.TrimEnd()))
				.Concat(log.GroupBy(l => l).Select(l => l.Count() > 1 ? l.Key + " (x" + l.Count() + ")" : l.Key)).ToList();
			log.Clear();
			return string.Join("\n", lines.Where(l => !string.IsNullOrEmpty(l)));
		}

		internal static IEnumerable<Type> Bases(Type t) { for (; t != null; t = t.BaseType) yield return t; }

		// Calls a method by name, as Unity calls its messages: a number is converted to the parameter's
		// type, an IEnumerator result runs as a coroutine, and an exception is logged, not thrown.
		internal static bool Call(object target, string name, params object[] args)
		{
			var type = target.GetType();
			if (!methods.TryGetValue((type, name), out var m))
				methods[(type, name)] = m = Bases(type).Select(t => t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					.FirstOrDefault(x => x != null && x.GetParameters().Length <= 1);
			if (m == null) return false;
			var ps = m.GetParameters();
			try
			{
				var result = m.Invoke(target, ps.Length == 0 ? null : new[] { Convert(args.Length > 0 ? args[0] : null, ps[0].ParameterType) });
				if (result is IEnumerator e && target is MonoBehaviour b) Run(b, e);
			}
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + type.Name + "." + name); }
			return true;
		}

		internal static object Convert(object v, Type t) =>
			v == null || t.IsInstanceOfType(v) || !(v is IConvertible) || !t.IsPrimitive ? v : System.Convert.ChangeType(v, t);

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator it)
		{
			var c = new Coroutine { owner = owner, it = it };
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.it.MoveNext()) { routines.Remove(c); return; }
			}
			catch (Exception e) { routines.Remove(c); Debug.LogError(e.GetType().Name + ": " + e.Message); return; }
			c.frame = frame + 1;
			c.wake = c.it.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		internal static IEnumerator After(float seconds, Action a)
		{
			yield return new WaitForSeconds(seconds);
			a();
		}

		// Instantiate: copies the hierarchy with its components, puts it in the scene and wakes it.
		internal static GameObject Clone(GameObject original, Action<Transform> place)
		{
			var map = new Dictionary<object, object>();
			if (original.transform.parent != null) map[original.transform.parent] = null;
			var pairs = new List<(Component from, Component to)>();
			foreach (var t in original.transform.Walk())
			{
				var g = t.gameObject;
				var copy = new GameObject(g.name) { tag = g.tag, layer = g.layer, active = g.active };
				map[g] = copy;
				foreach (var c in g.components)
				{
					var n = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType());
					if (!(c is Transform)) copy.Attach(n);
					map[c] = n;
					pairs.Add((c, n));
				}
			}
			object Map(object v) => v is Array a && !(v is string) ? MapArray(a, Map) : v != null && map.TryGetValue(v, out var m) ? m : v;
			foreach (var (from, to) in pairs) to.CopyFrom(from, Map);
			var root = (GameObject)map[original];
			place?.Invoke(root.transform);
			Awaken(root.transform.Walk().Where(t => t.gameObject.ActiveInScene).SelectMany(t => t.gameObject.components).OfType<MonoBehaviour>().Where(b => b.enabled));
			return root;
		}

		static Array MapArray(Array a, Func<object, object> map)
		{
			var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) n.SetValue(map(a.GetValue(i)), i);
			return n;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator it;
		internal int frame;
		internal float wake;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	// The host sets what is held and each axis for every frame.
	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static string click;
		public static void Set(IEnumerable<string> buttons, IDictionary<string, float> axisValues, string clicked = null)
		{
			before = held;
			held = new HashSet<string>(buttons);
			axes = new Dictionary<string, float>(axisValues ?? new Dictionary<string, float>());
			click = clicked;
		}
		/// <summary>
		/// Returns the set value at once; Unity may ramp keyboard and joystick axes toward the
		/// target by its input settings.
		/// </summary>
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
		public static bool GetButton(string name) => held.Contains(name);
		public static bool GetButtonDown(string name) => held.Contains(name) && !before.Contains(name);
		/// <summary>
		/// Key names share the held set with button names here; Unity keeps keys and virtual
		/// buttons apart.
		/// </summary>
		public static bool GetKey(string name) => GetButton(name);
		public static bool GetKeyDown(string name) => GetButtonDown(name);
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed resolution, where Unity reports the real one.
		/// </summary>
		public static int width = 1152, height = 864;
		public static bool fullScreen, lockCursor;
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int def = 0) => prefs.TryGetValue(key, out var v) ? (int)v : def;
		public static float GetFloat(string key, float def = 0) => prefs.TryGetValue(key, out var v) ? (float)v : def;
		public static string GetString(string key, string def = "") => prefs.TryGetValue(key, out var v) ? (string)v : def;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void SetString(string key, string value) => prefs[key] = value;
	}

	public static class Application
	{
		public static void LoadLevel(string name) => Engine.loadNext = name;
		/// <summary>
		/// Only logs the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("Opening " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.log.Add(message?.ToString());
		public static void LogError(object message) => Engine.log.Add("Error: " + message);
		/// <summary>
		/// Draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUISkin : Object { }

	// GUI: each Label and Button adds its text to the frame's screen; a Button is true in the frame
	// that the host clicks its text. A texture shows as its name, with its turn and scale when it has any.
	public static class GUI
	{
		public static GUISkin skin;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void Label(Rect position, string text) => Engine.gui.Add(text);
		/// <summary>
		/// The style argument is ignored.
		/// </summary>
		public static void Label(Rect position, string text, string style) => Engine.gui.Add(text);
		public static bool Button(Rect position, string text)
		{
			Engine.gui.Add("[" + text + "]");
			return Input.click == text;
		}
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			if (!image) return;
			var m = matrix.m;
			double angle = Math.Atan2(m.M12, m.M11) * 180 / Math.PI, scale = Math.Sqrt(m.M11 * m.M11 + m.M12 * m.M12) * 864 / Screen.height;
			Engine.gui.Add("<" + image.name + (Math.Abs(angle) > 0.05 || Math.Abs(scale - 1) > 0.005 ? $" turned {angle:0.0}°, scaled {scale:0.00}" : "") + ">");
		}
	}

	public static class GUILayout
	{
		public static void Label(string text) => Engine.gui.Add(text);
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot) => About(pivot, N.Matrix4x4.CreateRotationZ(angle * (float)Math.PI / 180));
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) => About(pivot, N.Matrix4x4.CreateScale(scale.x, scale.y, 1));
		static void About(Vector2 p, N.Matrix4x4 by) =>
			GUI.matrix.m = GUI.matrix.m * N.Matrix4x4.CreateTranslation(-p.x, -p.y, 0) * by * N.Matrix4x4.CreateTranslation(p.x, p.y, 0);
	}
}
