// Plain stand-in for the Unity engine: objects, GameObjects, components, transforms, script
// messages, coroutines and the frame loop, written from the game's callers. FrameLoop is the
// stand-in's own: it does what the engine's player loop does, one frame per Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object compares equal to null, as in the engine.
		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj) && !FrameLoop.pendingDestroys.Contains(obj))
				FrameLoop.pendingDestroys.Add(obj);
		}

		/// <summary>
		/// The empty body keeps nothing alive across scene changes, unlike Unity. The target stays
		/// in sceneObjects, so FrameLoop.Reset destroys it like any other object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in FrameLoop.sceneObjects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !IsNull(c))
						return c;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			// Unity can also clone a component, copying its GameObject and returning the copied
			// component. This stub accepts only a GameObject and throws UnityException for
			// anything else.
			if (go == null)
				throw new UnityException("Only GameObjects can be instantiated here");
			GameObject copy = go.Copy(null);
			copy.name = go.name + "(Clone)";
			copy.Activate();
			return copy;
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}
	}

	public enum PrimitiveType
	{
		Quad
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active = true;

		public int layer;

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			if (!asset)
				FrameLoop.sceneObjects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			ActiveChanged(was);
		}

		// Sends OnEnable or OnDisable through the hierarchy when its activity changed.
		internal void ActiveChanged(bool wasActive)
		{
			if (activeInHierarchy == wasActive)
				return;
			if (wasActive)
				Deactivate();
			else
				Activate();
		}

		internal void Activate()
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb)
					mb.Activate();
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Activate();
		}

		void Deactivate()
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb)
					mb.Deactivate();
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf)
					child.gameObject.Deactivate();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.type) == null)
					AddComponent(req.type);

			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			c.Added();
			if (c is MonoBehaviour mb)
			{
				FrameLoop.behaviours.Add(mb);
				mb.Activate();
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> result = new List<T>();
			Collect(result, includeInactive);
			return result.ToArray();
		}

		void Collect<T>(List<T> result, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					result.Add(t);
			foreach (Transform child in transform.children)
				child.gameObject.Collect(result, includeInactive);
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject("Quad");
			Mesh mesh = new Mesh();
			mesh.name = "Quad";
			mesh.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f), new Vector3(0.5f, -0.5f), new Vector3(-0.5f, 0.5f), new Vector3(0.5f, 0.5f) };
			mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
			mesh.triangles = new int[] { 0, 3, 1, 3, 0, 2 };
			go.AddComponent<MeshFilter>().mesh = mesh;
			go.AddComponent<MeshRenderer>();
			go.AddComponent<MeshCollider>();
			return go;
		}

		// Copies this object, its components and its children, as Instantiate does.
		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.active = active;
			copy.layer = layer;
			copy.transform.parentTransform = parent;
			if (parent != null)
				parent.children.Add(copy.transform);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Skip(1))
			{
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				// This copies every instance field, private and non-serialized ones too, as a
				// plain value copy. So a field that points at an object inside the original
				// hierarchy still points at that original in the clone. Unity copies only
				// serialized fields and redirects such references to the clone's own objects.
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(cc, f.GetValue(c));
				cc.gameObject = copy;
				copy.components.Add(cc);
				if (cc is MonoBehaviour mb)
				{
					mb.ResetState();
					FrameLoop.behaviours.Add(mb);
				}
			}
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.DestroyNow();
			foreach (Component c in components.Skip(1).ToArray())
				c.DestroyNow();
			if (transform.parentTransform != null)
				transform.parentTransform.children.Remove(transform);
			transform.destroyed = true;
			FrameLoop.sceneObjects.Remove(this);
			destroyed = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		// Called once the component sits on its GameObject, for the engine's own components.
		internal virtual void Added()
		{
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			// No OnDestroy message is sent here, while Unity calls OnDestroy on a destroyed script
			// that has been awoken. Only OnDisable and the stopping of coroutines happen.
			if (this is MonoBehaviour mb)
			{
				if (gameObject.activeInHierarchy)
					mb.Deactivate();
				mb.StopAllCoroutines();
			}
			gameObject.components.Remove(this);
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy)
				{
					if (value)
						mb.Activate();
					else
						mb.Send("OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && !destroyed && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		bool awoken;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		// Finds a script's message method by name, private ones included, as the engine does.
		static MethodInfo Find(Type type, string method)
		{
			if (!messages.TryGetValue((type, method), out MethodInfo info))
			{
				for (Type t = type; info == null && t != typeof(MonoBehaviour); t = t.BaseType)
					info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[(type, method)] = info;
			}
			return info;
		}

		internal object Send(string method)
		{
			MethodInfo info = Find(GetType(), method);
			if (info == null)
				return null;
			try
			{
				return info.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				return null;
			}
		}

		// Awake once the object is active, then OnEnable when the script is enabled.
		internal void Activate()
		{
			if (destroyed || !gameObject.activeInHierarchy)
				return;
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
			}
			if (enabled && !destroyed && gameObject.activeInHierarchy)
				Send("OnEnable");
		}

		internal void Deactivate()
		{
			StopAllCoroutines();
			if (awoken && enabled)
				Send("OnDisable");
		}

		internal void ResetState()
		{
			awoken = false;
			started = false;
			coroutines = new List<Coroutine>();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(routine);
			coroutines.Add(co);
			co.MoveNext();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Send(methodName));
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines)
				co.done = true;
			coroutines.Clear();
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		// The world position, rotation and scale stay as they were, as in the engine.
		public void SetParent(Transform value)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
			position = worldPosition;
			localRotation = value == null ? worldRotation : Quaternion.Inverse(value.rotation) * worldRotation;
			Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
			localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
			gameObject.ActiveChanged(wasActive);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly IEnumerator routine;
		internal bool done;
		object waitingFor;
		float resumeTime;
		int yieldFrame;
		int resumedFrame = -1;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
		}

		internal void MoveNext()
		{
			if (done || !routine.MoveNext())
			{
				done = true;
				return;
			}
			waitingFor = routine.Current;
			yieldFrame = Time.frameCount;
			if (waitingFor is WaitForSeconds w)
				resumeTime = Time.time + w.seconds;
		}

		// Resumes at most once a frame, when what it waits for has come.
		internal void Resume(bool endOfFrame)
		{
			if (done || resumedFrame == Time.frameCount || (waitingFor is WaitForEndOfFrame) != endOfFrame)
				return;
			if (waitingFor is WaitForSeconds && Time.time < resumeTime)
				return;
			if (waitingFor is WWW www && !www.isDone)
				return;
			// A yielded Coroutine is not waited on here: the routine resumes on the next frame as
			// if it had yielded null. Unity instead waits until that nested coroutine has
			// finished.
			if (!endOfFrame && yieldFrame >= Time.frameCount)
				return;
			resumedFrame = Time.frameCount;
			MoveNext();
		}
	}

	/// <summary>
	/// The stand-in's own frame loop, doing the engine's part: Step runs one frame.
	/// </summary>
	public static class FrameLoop
	{
		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();

		/// <summary>
		/// Runs one frame of the given length: Start for scripts not yet started, Update for
		/// enabled scripts on active objects, coroutines, end-of-frame coroutines, then the
		/// pending destroys.
		/// </summary>
		public static void Step(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;

			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started || !mb.isActiveAndEnabled)
					continue;
				mb.started = true;
				if (mb.Send("Start") is IEnumerator routine)
					mb.StartCoroutine(routine);
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.isActiveAndEnabled)
					mb.Send("Update");
			RunCoroutines(false);
			RunCoroutines(true);
			DestroyPending();
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				foreach (Coroutine co in mb.coroutines.ToArray())
				{
					if (mb.destroyed || !mb.gameObject.activeInHierarchy)
						break;
					co.Resume(endOfFrame);
				}
				mb.coroutines.RemoveAll(c => c.done);
			}
		}

		static void DestroyPending()
		{
			Object[] pending = pendingDestroys.ToArray();
			pendingDestroys.Clear();
			foreach (Object o in pending)
				o.DestroyNow();
			behaviours.RemoveAll(b => b.destroyed);
		}

		/// <summary>
		/// Destroys every object at once, as when the whole scene goes (tests start from here).
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray())
				if (go.transform.parent == null)
					go.DestroyNow();
			sceneObjects.Clear();
			behaviours.Clear();
			pendingDestroys.Clear();
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static int frameCount;
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		/// <summary>
		/// The item name is dropped in this stub, whereas Unity keeps it as the attribute's menu
		/// item text.
		/// </summary>
		public ContextMenu(string itemName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type requiredComponent)
		{
			type = requiredComponent;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}
