// Stand-in for Unity's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour), written from src/'s callers. Not Unity: just what the scripts in src/ need to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";
		internal bool destroyed;
		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float seconds)
		{
			if (obj) Engine.destroyQueue.Add((obj, Time.time + seconds));
		}

		/// <summary>
		/// Casts to GameObject, so instantiating a component or asset throws InvalidCastException
		/// here, while Unity clones any Object and, for a component, its whole GameObject.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Clone((GameObject)original, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Engine.Clone((GameObject)original, t => { t.position = position; t.rotation = rotation; });
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		bool act = true;
		public bool active { get => act; set { act = value; Engine.sceneCache = null; } }
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool prefab;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
			Engine.sceneCache = null;
		}

		internal bool ActiveInScene => !destroyed && !prefab && active && (transform.parent == null || transform.parent.gameObject.ActiveInScene);

		// Adds a component as the editor does: its required components first, then its Reset.
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			// Unity calls Reset only in the editor and, for an active object, calls Awake during
			// AddComponent; this stub runs Reset on every add and leaves Awake to the next engine
			// frame.
			Engine.Call(c, "Reset");
			return c;
		}
		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type) =>
			components.FirstOrDefault(c => !c.destroyed && Engine.Bases(c.GetType()).Any(t => t.Name == type));
		/// <summary>
		/// Checks only each object's own active flag, so a child under an inactive parent is still
		/// searched; Unity skips objects that are not active in the hierarchy.
		/// </summary>
		public Component[] GetComponentsInChildren(Type type) =>
			transform.Walk().Where(t => t.gameObject.active).SelectMany(t => t.gameObject.components)
				.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		public bool CompareTag(string t) => tag == t;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				if (b.enabled && !b.destroyed) received |= Engine.Call(b, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		/// <summary>
		/// An unknown tag just finds nothing here (null, or an empty array below), and CompareTag
		/// simply compares; Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.Scene.FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Scene.Where(g => g.tag == tag).ToArray();
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public GUIText guiText => GetComponent<GUIText>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		public void SendMessage(string method, object value) => gameObject.SendMessage(method, value);

		// A copy made by Instantiate takes the public fields, with references into the copied
		// hierarchy pointed at the copy's own.
		internal virtual void CopyFrom(Component o, Func<object, object> map)
		{
			for (var t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					f.SetValue(this, map(f.GetValue(o)));
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public static void print(object message) => Debug.Log(message);
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => Engine.Run(this, routine);
		public void Invoke(string method, float seconds) => Engine.Run(this, Engine.After(seconds, () => Engine.Call(this, method)));
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		Quaternion local = Quaternion.identity;
		Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Quaternion localRotation { get => local; set => local = value.Normal; }
		public Transform parent
		{
			get => parentT;
			set
			{
				var p = position; var r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				parentT?.children.Add(this);
				Engine.sceneCache = null;
				position = p; rotation = r;
			}
		}
		public Transform root => parentT == null ? this : parentT.root;
		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition;
			set => localPosition = parentT == null ? value : Quaternion.From(System.Numerics.Quaternion.Inverse(parentT.rotation.Num)) * (value - parentT.position);
		}
		public Quaternion rotation
		{
			get => parentT == null ? local : parentT.rotation * local;
			set => localRotation = parentT == null ? value : Quaternion.From(System.Numerics.Quaternion.Inverse(parentT.rotation.Num)) * value.Normal;
		}
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Translate(Vector3 d) => position += rotation * d;
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void Rotate(Vector3 euler) => localRotation = local * Quaternion.Euler(euler.x, euler.y, euler.z);
		public void Rotate(Vector3 axis, float angle) => localRotation = local * Quaternion.AngleAxis(angle, axis);
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 point)
		{
			if ((point - position).sqrMagnitude > 1e-8f) rotation = Quaternion.LookRotation(point - position);
		}
		public bool IsChildOf(Transform p) => this == p || (parentT != null && parentT.IsChildOf(p));
		// Finds by a path of child names, inactive children too.
		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed)) == null) return null;
			return t;
		}
		internal IEnumerable<Transform> Walk() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Walk()));
		internal override void CopyFrom(Component o, Func<object, object> map)
		{
			var t = (Transform)o;
			localPosition = t.localPosition; local = t.local;
			parentT = (Transform)map(t.parentT);
			parentT?.children.Add(this);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menu) { }
	}

	public class ExecuteInEditMode : Attribute { }
}
