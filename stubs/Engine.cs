// Stand-in for the Unity engine: objects, components, the frame loop, coroutines and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool IsDead { get { return destroyed; } }

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.IsDead;
			bool bNull = (object)b == null || b.IsDead;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name; }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = null;
			Engine.Build(() => {
				copy = Engine.Clone(source, null);
				copy.name = source.name + "(Clone)";
				// Only the position is applied: the rotation argument is ignored here, unlike
				// Unity, which gives the clone that rotation.
				copy.transform.position = position;
			});
			if (original is GameObject) return copy as T;
			return copy.GetComponent<T>();
		}

		public static void Destroy(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go) go.pendingDestroy = true;
			if (obj is MonoBehaviour mb) mb.pendingDestroy = true;
			Engine.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj != null) Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go.transform.root.gameObject.dontDestroy = true;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		private bool activeSelfValue = true;
		internal bool dontDestroy;
		internal bool isPrefab;
		internal bool pendingDestroy;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfValue; } }

		public bool active { get { return activeSelfValue; } set { SetActive(value); } }

		public bool activeInHierarchy
		{
			get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (!wasActive && activeInHierarchy) Engine.Activated(this);
			if (wasActive && !activeInHierarchy) Engine.Deactivated(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T found && !c.destroyed) return found;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t && !c.destroyed) found.Add(t);
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour mb) Engine.NewBehaviour(mb);
			return component;
		}

		// Sees active scene objects only.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.name == name && go.activeInHierarchy && !go.destroyed) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool IsDead { get { return destroyed || gameObject == null; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		internal virtual Component CloneTo(GameObject owner)
		{
			// MemberwiseClone copies fields as they are, so a field that refers to an object
			// inside the source hierarchy still refers to the source; Unity's Instantiate instead
			// redirects such references to the matching objects in the clone.
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool pendingDestroy;

		internal override Component CloneTo(GameObject owner)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CloneTo(owner);
			copy.awoken = false;
			copy.started = false;
			copy.pendingDestroy = false;
			return copy;
		}

		// The body runs at once up to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			if (Engine.Step(coroutine)) Engine.coroutines.Add(coroutine);
			return coroutine;
		}

		// Finds the private or public method by name; one that returns null instead of yielding just runs.
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = Engine.FindMethod(GetType(), methodName);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object result = null;
			try
			{
				result = method.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return StartCoroutine(result as IEnumerator);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float resumeTime;
	}

	public class AsyncOperation : YieldInstruction { }

	public class Transform : Component
	{
		private Vector3 local;
		public Vector3 localScale = Vector3.one;
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return local; } set { local = value; } }

		// Parent's position plus localPosition; no rotation or scale maths.
		public Vector3 position
		{
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent { get { return parentTransform; } }

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		// Keeps the world position.
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			position = world;
		}

		// Takes a name or an "A/B" path and sees inactive children.
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.children.Find(t => t.gameObject.name == part && !t.gameObject.destroyed);
				if (current == null) return null;
			}
			return current;
		}

		public Transform FindChild(string path) { return Find(path); }
	}

	// The frame loop that the host drives: scenes, waking, Start/Update, coroutines and Destroy.
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<List<MonoBehaviour>> batches = new List<List<MonoBehaviour>>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingScene;
		public static int frameCount;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		// Objects built inside wake only after the whole build, in the order they were made.
		public static void Build(Action build)
		{
			List<MonoBehaviour> batch = new List<MonoBehaviour>();
			batches.Add(batch);
			try
			{
				build();
			}
			finally
			{
				batches.Remove(batch);
			}
			foreach (MonoBehaviour mb in batch) Wake(mb);
		}

		public static void LoadFirstScene(string name)
		{
			pendingScene = name;
			LoadPendingScene();
		}

		/// <summary>
		/// Only Start and Update are sent from this loop; other per-frame messages that Unity
		/// sends, such as FixedUpdate and LateUpdate, are never called in this stub.
		/// </summary>
		public static void Frame()
		{
			frameCount++;
			Time.Advance();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.awoken && !mb.started && mb.enabled && !mb.pendingDestroy && !mb.gameObject.pendingDestroy)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started && mb.enabled && !mb.IsDead && mb.gameObject.activeInHierarchy) Call(mb, "Update");
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!coroutines.Contains(c) || c.frame >= frameCount || Time.time < c.resumeTime) continue;
				if (!Step(c)) coroutines.Remove(c);
			}
			Input.EndFrame();
			foreach (Object obj in destroyQueue.ToArray()) DestroyNow(obj);
			destroyQueue.Clear();
			LoadPendingScene();
		}

		public static void RunSeconds(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60);
			for (int i = 0; i < frames && !Application.quit; i++) Frame();
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour mb && !c.destroyed) list.Add(mb);
				}
			}
			return list;
		}

		private static void LoadPendingScene()
		{
			if (pendingScene == null) return;
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.transform.root.gameObject.dontDestroy) DestroyNow(go);
			}
			Application.loadedLevelName = name;
			Application.isLoadingLevel = true;
			Build(scenes[name]);
			Application.isLoadingLevel = false;
		}

		internal static bool Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
			if (!more) return false;
			c.frame = frameCount;
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			// Every yielded value other than WaitForSeconds, including a nested Coroutine or an
			// AsyncOperation, resumes the routine on the next frame, while Unity waits for that
			// coroutine to end or that operation to finish.
			c.resumeTime = wait == null ? 0 : Time.time + wait.seconds;
			return true;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (!methods.TryGetValue(key, out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[key] = method;
			}
			return method;
		}

		// An exception in a message is logged and the frame goes on, as in Unity.
		public static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo method = FindMethod(mb.GetType(), name);
			if (method == null) return;
			try
			{
				if (method.Invoke(mb, null) is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		public static void Callback(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		internal static void NewBehaviour(MonoBehaviour mb)
		{
			if (mb.gameObject.isPrefab) return;
			if (batches.Count > 0) batches[batches.Count - 1].Add(mb);
			else Wake(mb);
		}

		private static void Wake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.IsDead || mb.gameObject.isPrefab || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && !mb.IsDead && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void Activated(GameObject go)
		{
			if (go.isPrefab) return;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				if (!mb.awoken && !batches.Exists(b => b.Contains(mb))) Wake(mb);
				else if (mb.enabled) Call(mb, "OnEnable");
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) Activated(child.gameObject);
			}
		}

		// Deactivating an object stops its coroutines.
		internal static void Deactivated(GameObject go)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				coroutines.RemoveAll(c => c.owner == mb);
				if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToArray()) Deactivated(child.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			// Neither OnDisable nor OnDestroy is sent to the scripts being destroyed, whether by
			// Destroy or by a scene load, unlike Unity, which sends them.
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				go.destroyed = true;
			}
			else
			{
				Component component = (Component)obj;
				coroutines.RemoveAll(c => c.owner == component);
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			}
		}

		internal static GameObject Clone(GameObject source, Transform parent)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = source.transform.localPosition;
			if (!source.activeSelf) copy.SetActive(false);
			foreach (Component c in source.components)
			{
				Component component = c.CloneTo(copy);
				copy.components.Add(component);
				if (component is MonoBehaviour mb) NewBehaviour(mb);
			}
			foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform);
			return copy;
		}

		// Prefab templates leave the scene and never wake.
		internal static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			objects.Remove(go);
			foreach (List<MonoBehaviour> batch in batches) batch.RemoveAll(mb => mb.gameObject == go);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}
	}
}
