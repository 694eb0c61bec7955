// Stand-in for Unity's media components (renderers, particles, lights, cameras, sound, GUI elements,
// animation), written from src/'s callers. Nothing is drawn or played: each keeps its state as plain
// fields that a run can read. Art is blank placeholders with names.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 256, height = 256;
	}

	public class AudioClip : Object { }

	public class Material
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetColor(string name, Color c) => colors[name] = c;
		public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
		public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
		public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var o) ? o : new Vector2();
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material => mat ??= new Material();
	}

	public class LineRenderer : Renderer
	{
		public Color startColor, endColor;
		public float startWidth, endWidth;
		public Vector3[] positions = new Vector3[0];
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) => System.Array.Resize(ref positions, count);
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public int emitted;
		public void Emit() => emitted++;
	}

	public class Light : Behaviour { }

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		/// <summary>
		/// Only the tag is checked here; Unity's Camera.main returns the first enabled camera
		/// tagged MainCamera, so this stub can return a disabled one.
		/// </summary>
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public int plays;
		public void Play() => plays++;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public enum WrapMode { Default, Once, Loop, ClampForever }

	public class AnimationState : Object
	{
		public int layer;
		public float speed = 1, length, time;
		public WrapMode wrapMode;
		internal bool playing;
	}

	// Keeps which states play: Play stops the others of its layer, a Once state stops when its length
	// has run, and a queued state starts when its layer is free.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<AnimationState> queue = new List<AnimationState>();
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
		public WrapMode wrapMode { set { foreach (var s in states.Values) s.wrapMode = value; } }
		public void AddClip(string name, float length) => states[name] = new AnimationState { name = name, length = length };
		public IEnumerable<string> Playing => states.Values.Where(s => s.playing).Select(s => s.name);

		public bool Play(string name)
		{
			var s = this[name];
			if (s == null) return false;
			foreach (var o in states.Values) if (o != s && o.layer == s.layer) o.playing = false;
			Start(s);
			return true;
		}
		/// <summary>
		/// Switches at once with no fade, unlike Unity, which fades this state in and the others of
		/// its layer out.
		/// </summary>
		public void CrossFade(string name) => Play(name);
		public void Blend(string name, float weight, float fade = 0.3f)
		{
			var s = this[name];
			if (s == null) return;
			// Any positive weight plays the state at once and zero stops it, with the fade
			// ignored; Unity moves the state's weight toward the value over the fade time.
			if (weight > 0) Start(s); else s.playing = false;
		}
		public void PlayQueued(string name)
		{
			var s = this[name];
			if (s == null) return;
			if (states.Values.Any(o => o.playing && o.layer == s.layer)) queue.Add(s); else Play(name);
		}
		public void Stop() { foreach (var s in states.Values) s.playing = false; queue.Clear(); }
		public void Stop(string name) { if (this[name] != null) this[name].playing = false; }
		public bool IsPlaying(string name) => this[name]?.playing ?? false;
		static void Start(AnimationState s)
		{
			if (!s.playing) s.time = 0;
			s.playing = true;
		}

		internal void Advance(float dt)
		{
			foreach (var s in states.Values.Where(s => s.playing))
			{
				s.time += dt * s.speed;
				if (s.wrapMode == WrapMode.Once && s.time >= s.length) s.playing = false;
			}
			foreach (var s in queue.ToList())
				if (!states.Values.Any(o => o.playing && o.layer == s.layer)) { queue.Remove(s); Play(s.name); }
		}

		internal override void CopyFrom(Component o, System.Func<object, object> map)
		{
			base.CopyFrom(o, map);
			foreach (var s in ((Animation)o).states.Values)
				states[s.name] = new AnimationState { name = s.name, layer = s.layer, speed = s.speed, length = s.length, wrapMode = s.wrapMode };
		}
	}
}
