// Stand-in for the Unity engine: objects, game objects, components, transforms and behaviours.
// A destroyed object compares equal to null; Instantiate clones a hierarchy as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		/// <summary>
		/// Equals is plain reference equality here, so a destroyed object is not Equals to null.
		/// This is unlike Unity, whose Equals treats a destroyed object as null, the same way ==
		/// does.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Gives only the name here, unlike Unity, which also appends the type in brackets.
		/// </summary>
		public override string ToString() => name;

		public static void Destroy(Object obj, float t = 0f) { if (obj) Engine.destroyQueue.Add((obj, Engine.clock + t)); }

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.objects.Where(g => g.InScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		public static T Instantiate<T>(T original) where T : Object
		{
			Transform source = Engine.TransformOf(original);
			return Engine.Clone(original, null, source.position, source.rotation, true);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			Engine.Clone(original, null, position, rotation, true);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
			Engine.Clone(original, parent, position, rotation, true);
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace = false) where T : Object
		{
			Transform source = Engine.TransformOf(original);
			return instantiateInWorldSpace ? Engine.Clone(original, parent, source.position, source.rotation, true)
				: Engine.Clone(original, parent, source.localPosition, source.localRotation, false);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab;
		bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Engine.objects.Add(this);
			AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type type in types.Where(t => t != typeof(RectTransform)))
				AddComponent(type);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool InScene => !transform.root.gameObject.prefab;

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			if (value && InScene && Engine.hold == 0)
				Engine.Wake(this, true);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour m)
				Engine.behaviours.Add(m);
			if (c is Rigidbody r)
				Engine.bodies.Add(r);
			if (Engine.hold == 0 && InScene && activeInHierarchy)
				Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() =>
			Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default;
		}

		/// <summary>
		/// The name is matched whole here, unlike Unity, where a name containing a slash is read as
		/// a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) =>
			Engine.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.InScene && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				// Only switching a behaviour on sends a message here. Switching it off sends no
				// OnDisable, unlike Unity, which calls it.
				if (value && this is MonoBehaviour m && m.awoken && gameObject.InScene && gameObject.activeInHierarchy)
					Engine.Send(m, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>Calls the named method after the given game time; it survives disabling and dies with the object.</summary>
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.clock + time));
	}

	public class ScriptableObject : Object { }

	public struct AnimatorStateInfo { }

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentTransform; set => SetParent(value, true); }
		public Transform root => parentTransform == null ? this : parentTransform.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
		public Vector3 position
		{
			get => parentTransform == null ? localPosition
				: parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
			set
			{
				if (parentTransform == null) {
					localPosition = value;
					return;
				}
				Vector3 p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				Vector3 s = parentTransform.lossyScale;
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}
		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}
		public Vector3 up => rotation * Vector3.up;

		public void SetParent(Transform newParent) => SetParent(newParent, true);
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			// Only position and rotation are restored here and localScale is kept. Unity also
			// rescales the child so that its world scale stays the same.
			if (worldPositionStays) {
				position = p;
				rotation = r;
			}
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
