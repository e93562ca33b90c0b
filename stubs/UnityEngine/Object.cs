// Stand-in for the Unity engine, not Unity itself: objects, components and their life cycle.
// EngineHost runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool IsNull (Object o)
		{
			return ReferenceEquals (o, null) || o.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			return IsNull (a) || IsNull (b) ? IsNull (a) && IsNull (b) : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return !IsNull (o);
		}

		public override bool Equals (object o)
		{
			return ReferenceEquals (this, o);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public static void Destroy (Object o)
		{
			// Destruction happens at once and nothing gets OnDestroy; a component destroyed alone
			// gets no OnDisable either. Unity delays destruction to the end of the frame and sends
			// OnDisable and OnDestroy.
			if (o is GameObject)
				((GameObject)o).Kill (true);
			else if (o is Component) {
				((Component)o).destroyed = true;
				((Component)o).gameObject.components.Remove ((Component)o);
			}
		}

		public static void DontDestroyOnLoad (Object o)
		{
			// A child's whole root is kept here; Unity keeps only root objects and, for a child,
			// warns and keeps nothing.
			Transform root = (o as GameObject ?? ((Component)o).gameObject).transform;
			while (root.parent != null)
				root = root.parent;
			root.gameObject.kept = true;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().ToArray ();
		}

		/// <summary>
		/// Copies the hierarchy and each component's fields; a copy of an inactive original stays inactive.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = GameObject.Copy (original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.activeInHierarchy)
				copy.WakeAll ();
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		internal bool kept;
		bool active = true;

		public Transform transform { get; private set; }

		public GameObject gameObject { get { return this; } }

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			all.Add (this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			if (activeInHierarchy && !EngineHost.building)
				c.Wake ();
			return c;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value)
		{
			if (value == active)
				return;
			if (!value && activeInHierarchy)
				Disable ();
			active = value;
			// Activation sends only Awake, and only to components not yet woken; nothing here ever
			// sends OnEnable, which Unity sends on each activation.
			if (activeInHierarchy && !EngineHost.building)
				WakeAll ();
		}

		/// <summary>
		/// Calls methodName on every script of the object; a text argument is converted to the parameter's type.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			object[] args = value == null ? new object[0] : new[] { value };
			foreach (Component c in components.ToArray ()) {
				MethodInfo m = EngineHost.Find (c.GetType (), methodName, args.Length);
				if (m == null)
					continue;
				if (value is string)
					args [0] = Convert.ChangeType (value, m.GetParameters () [0].ParameterType, CultureInfo.InvariantCulture);
				EngineHost.Call (c, m, args);
			}
		}

		internal void WakeAll ()
		{
			foreach (Component c in components.ToArray ())
				if (!c.destroyed)
					c.Wake ();
			foreach (Transform child in transform.children.ToArray ())
				if (child.gameObject.active)
					child.gameObject.WakeAll ();
		}

		void Disable ()
		{
			foreach (Behaviour b in components.OfType<Behaviour> ().ToArray ())
				if (b.enabled)
					EngineHost.Send (b, "OnDisable");
			foreach (Transform child in transform.children.ToArray ())
				if (child.gameObject.active)
					child.gameObject.Disable ();
		}

		internal void Kill (bool notify)
		{
			if (destroyed)
				return;
			if (notify && activeInHierarchy)
				Disable ();
			foreach (Transform child in transform.children.ToArray ())
				child.gameObject.Kill (false);
			transform.SetParent (null);
			destroyed = true;
			foreach (Component c in components)
				c.destroyed = true;
			all.Remove (this);
		}

		internal static GameObject Copy (GameObject original, Transform parent)
		{
			GameObject copy = new GameObject (original.name);
			copy.active = original.active;
			copy.transform.SetParent (parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components)
				if (!(c is Transform))
					copy.components.Add (c.Clone (copy));
			foreach (Transform child in original.transform.children)
				Copy (child.gameObject, copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		internal void Wake ()
		{
			if (awoken)
				return;
			awoken = true;
			EngineHost.Send (this, "Awake");
		}

		internal Component Clone (GameObject owner)
		{
			// Every field is copied shallowly, private and non-serialized ones too, so a list or
			// array field is shared with the original; Unity copies serialized fields only, and
			// each copy gets its own lists.
			Component c = (Component)MemberwiseClone ();
			c.gameObject = owner;
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled {
			get { return on; }
			set {
				if (on && !value && gameObject.activeInHierarchy)
					EngineHost.Send (this, "OnDisable");
				on = value;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine (IEnumerator routine)
		{
			EngineHost.StartCoroutine (this, routine);
		}
	}

	public class Transform : Component
	{
		internal Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent { get { return parentTransform; } }

		/// <summary>
		/// Keeps the local position and rotation, which now count from the new parent.
		/// </summary>
		public void SetParent (Transform p)
		{
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = p;
			if (p != null)
				p.children.Add (this);
		}

		public Vector3 position {
			// Scale is left out: a child at local (1, 0, 0) under a parent scaled 2 sits 1 unit
			// from it here and 2 units in Unity.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public Transform FindChild (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.Find (c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public void Rotate (float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.Euler (x, y, z);
		}

		public void Rotate (Vector3 eulers)
		{
			Rotate (eulers.x, eulers.y, eulers.z);
		}

		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			if (d.magnitude > 0)
				rotation = Quaternion.Euler ((float)(-Math.Asin (d.y / d.magnitude) * 180 / Math.PI), (float)(Math.Atan2 (d.x, d.z) * 180 / Math.PI), 0);
		}
	}
}
