// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, ScriptableObject): destroyed objects compare equal to null, messages
// are sent by name, Instantiate copies serialized fields. No renderer; see Engine.cs for the loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal int generation = Engine.generation;
		[NonSerialized] readonly int id = ++Engine.lastId;
		[NonSerialized] string _name = "";

		internal bool Alive => !destroyed && generation == Engine.generation;

		public virtual string name { get => _name; set => _name = value; }
		public int GetInstanceID() => id;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive;
		public override int GetHashCode() => id;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o is not null && o.Alive;

		/// <summary>Takes effect at the end of the frame, or after t seconds; the earliest request wins.</summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (!obj) return;
			float due = Time.time + t;
			if (!Engine.pendingDestroy.TryGetValue(obj, out float old) || due < old) Engine.pendingDestroy[obj] = due;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = Engine.Clone(src);
			return (T)map[original];
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = Engine.Clone(src, t => { t.position = position; t.rotation = rotation; });
			return (T)map[original];
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Only components are searched here, so asking for GameObject or a ScriptableObject
			// type yields an empty array; Unity also finds active GameObjects and loaded
			// ScriptableObjects.
			return Engine.All<Component>().Where(c => c.Alive && c.gameObject.activeInHierarchy).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		/// <summary>Set by the host on prefab assets (on the root).</summary>
		[NonSerialized] internal bool asset;
		/// <summary>Set by SceneManager.LoadScene on the roots of the scene it unloads.</summary>
		[NonSerialized] internal bool unloading;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		internal bool IsAsset => transform.root.gameObject.asset;
		public GameObject gameObject => this;
		public SceneManagement.Scene scene => new SceneManagement.Scene(IsAsset ? null : Engine.sceneName, !IsAsset && !transform.root.gameObject.unloading);
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Behaviour b) Engine.Activate(b);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T t && c.Alive) return t;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var result = new List<T>();
			Collect(transform, result);
			return result.ToArray();
		}

		/// <summary>
		/// Components on inactive children are collected too; Unity's GetComponentsInChildren
		/// without includeInactive skips inactive objects.
		/// </summary>
		static void Collect<T>(Transform t, List<T> result) where T : Component
		{
			foreach (Component c in t.gameObject.components)
				if (c is T x && c.Alive) result.Add(x);
			foreach (Transform child in t.children) Collect(child, result);
		}

		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c) return c;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

		/// <summary>
		/// An undefined tag just matches nothing here; Unity throws an exception for a tag that is
		/// not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var result = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tag == tag && go.activeInHierarchy) result.Add(go);
			return result.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag => go.tag;
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() where T : Component => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool awoken, started, onEnabled;
		internal bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (value) Engine.Activate(this);
				else Engine.Deactivate(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine };
			co.Step();
			if (!co.done) Engine.coroutines.Add(co);
			return co;
		}

		public void Invoke(string methodName, float time) => Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Time.time + time, repeat = -1 });

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });

		public void StopAllCoroutines() => Engine.coroutines.RemoveAll(co => co.owner == this);

		public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only the constructor runs here; Unity's CreateInstance also calls Awake and OnEnable on
		/// the new instance.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingFor;
		internal int frame;
		internal bool done;

		internal void Step()
		{
			if (routine.MoveNext()) { waitingFor = routine.Current; frame = Engine.frame; }
			else done = true;
		}
	}

	public sealed class WaitForFixedUpdate { }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
