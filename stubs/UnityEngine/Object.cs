// Stand-in for the Unity engine (not available here): Object, GameObject, Component, Transform,
// Behaviour and MonoBehaviour with Unity's rules - a destroyed object equals null, Destroy takes
// effect at the end of the frame, Instantiate deep-copies a hierarchy and wakes the copy at once,
// Find sees active scene objects only, FindChild sees inactive children too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool destroyPending;
		[NonSerialized] string objectName;

		public Object () {
		}

		public Object (string name) {
			objectName = name;
		}

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool isNull (Object o) {
			return ReferenceEquals (o, null) || o.destroyed;
		}

		public static implicit operator bool (Object o) { return !isNull (o); }

		public static bool operator == (Object a, Object b) {
			bool an = isNull (a), bn = isNull (b);
			if (an || bn) {
				return an && bn;
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : (o == null && isNull (this)); }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		public static void Destroy (Object obj) { Engine.Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { Engine.Destroy (obj, t); }

		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			return Engine.Instantiate ((GameObject)original, position, rotation);
		}

		public static Object Instantiate (Object original) {
			// Only a GameObject is accepted here, so passing a component throws an
			// InvalidCastException; Unity copies the component's whole object and returns the
			// copy's component.
			GameObject go = (GameObject)original;
			return Engine.Instantiate (go, go.transform.position, go.transform.rotation);
		}

		public static Object FindObjectOfType (Type type) {
			foreach (GameObject go in Engine.Scene ()) {
				if (!go.activeInHierarchy) { continue; }
				foreach (Component c in go.components) {
					if (!c.destroyed && type.IsInstanceOfType (c)) { return c; }
				}
			}
			return null;
		}

		public static T FindObjectOfType<T> () where T : Object {
			return (T)FindObjectOfType (typeof (T));
		}
	}

	public sealed class GameObject : Object {
		[NonSerialized] internal List<Component> components = new List<Component> ();
		[NonSerialized] internal bool active = true;
		[NonSerialized] internal bool isAsset;
		[NonSerialized] internal bool keepOnLoad;
		string goName;
		/// <summary>
		/// Any string is accepted, while Unity throws when a tag is set that is not defined in its
		/// tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") {
		}

		public GameObject (string name, params Type[] components) {
			goName = name;
			transform = Array.IndexOf (components, typeof (RectTransform)) >= 0 ? new RectTransform () : new Transform ();
			transform.go = this;
			this.components.Add (transform);
			Engine.Register (this);
			foreach (Type t in components) {
				if (!typeof (Transform).IsAssignableFrom (t)) { AddComponent (t); }
			}
		}

		public override string name { get { return goName; } set { goName = value; } }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (active == value) { return; }
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) { Engine.ActiveChanged (this, value); }
		}

		public T GetComponent<T> () where T : Component { return (T)GetComponent (typeof (T)); }

		public Component GetComponent (Type type) {
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType (c)) { return c; }
			}
			return null;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type, true);
			c.go = this;
			components.Add (c);
			Engine.ComponentAdded (c);
			return c;
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public void SendMessage (string methodName) { SendMessage (methodName, null); }

		public void SendMessage (string methodName, object value) {
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour && !c.destroyed) { Engine.Call ((MonoBehaviour)c, methodName, value, true); }
			}
		}

		/// <summary>Active scene objects only; "a/b" looks for child b under the root a.</summary>
		public static GameObject Find (string name) {
			string[] path = name.Split ('/');
			foreach (GameObject go in Engine.Scene ()) {
				if (go.name != path[0] || !go.activeInHierarchy) { continue; }
				if (path.Length > 1 && go.transform.parent != null) { continue; }
				Transform t = go.transform;
				for (int i = 1; i < path.Length && t != null; i++) { t = t.FindChild (path[i]); }
				if (t != null && t.gameObject.activeInHierarchy) { return t.gameObject; }
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			List<GameObject> list = new List<GameObject> ();
			foreach (GameObject go in Engine.Scene ()) {
				if (go.tag == tag && go.activeInHierarchy) { list.Add (go); }
			}
			return list.ToArray ();
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Rigidbody2D rigidbody2D { get { return go.rigidbody2D; } }
		public AudioSource audio { get { return go.audio; } }

		public T GetComponent<T> () where T : Component { return go.GetComponent<T> (); }
		public Component GetComponent (Type type) { return go.GetComponent (type); }
		public void SendMessage (string methodName) { go.SendMessage (methodName, null); }
		public void SendMessage (string methodName, object value) { go.SendMessage (methodName, value); }

		/// <summary>Runs when the component first wakes (its object active in the scene).</summary>
		internal virtual void Woken () {
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field, so changing it calls no OnEnable or OnDisable; Unity's enabled property
		/// does call them.
		/// </summary>
		public bool enabled = true;
	}

	public class Transform : Component, IEnumerable {
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform> ();
		[NonSerialized] internal Vector3 local;
		[NonSerialized] internal Vector3 euler;
		[NonSerialized] internal Vector3 scale = Vector3.one;

		/// <summary>World position: a child moves with its parent (rotation and scale do not carry).</summary>
		public Vector3 position {
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Vector3 localPosition { get { return local; } set { local = value; } }
		/// <summary>
		/// Parents are ignored, so the world rotation equals the local one; Unity combines it with
		/// every parent's rotation.
		/// </summary>
		public Quaternion rotation { get { return Quaternion.Euler (euler); } set { euler = value.eulerAngles; } }
		public Vector3 eulerAngles { get { return Quaternion.Euler (euler).eulerAngles; } set { euler = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) { parentTransform.children.Remove (this); }
				parentTransform = value;
				if (value != null) { value.children.Add (this); }
				position = world;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		/// <summary>A direct child by name, active or not.</summary>
		public Transform FindChild (string name) {
			// Names are compared whole, so a path such as "a/b" finds nothing here; Unity's
			// Transform.Find follows such a path down the hierarchy.
			foreach (Transform c in children) {
				if (c.gameObject.name == name && !c.destroyed) { return c; }
			}
			return null;
		}

		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
	}

	public class YieldInstruction {
	}

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool started;

		public void Invoke (string methodName, float time) {
			Engine.AddInvoke (this, methodName, time, -1f);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.AddInvoke (this, methodName, time, repeatRate);
		}

		public void CancelInvoke () { Engine.CancelInvoke (this, null); }
		public void CancelInvoke (string methodName) { Engine.CancelInvoke (this, methodName); }

		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }

		public Coroutine StartCoroutine (string methodName, object value) {
			IEnumerator e = Engine.Call (this, methodName, value, false) as IEnumerator;
			return e == null ? null : Engine.StartCoroutine (this, e);
		}

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }
	}
}
