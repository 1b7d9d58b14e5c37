// Stand-in for the Unity engine (not available here): the components the scripts use that draw,
// sound or animate. There is no screen or sound device: art is a named placeholder, audio prints
// a line naming the clip and volume, GUI keeps what was drawn this frame for the Player's
// `screen`, and the Animator sends the animation events that its clips would (a table that the
// scene stand-in fills), on scaled time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {

	/// <summary>Placeholder art: only its name.</summary>
	public class Sprite : Object {
		public Sprite (string name) : base (name) {
		}
	}

	/// <summary>Placeholder sound: only its name.</summary>
	public class AudioClip : Object {
		public AudioClip (string name) : base (name) {
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component {
		public float emissionRate = 10f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		float vol = 1f;
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }

		public float volume {
			get { return vol; }
			set {
				float v = Mathf.Clamp01 (value);
				if (playing && !Mathf.Approximately (v, vol)) { Debug.Log ("[Audio] " + clipName (clip) + " volume " + f2 (v)); }
				vol = v;
			}
		}

		public void Play () {
			playing = true;
			Debug.Log ("[Audio] play " + clipName (clip) + " at volume " + f2 (vol) + (loop ? " (loop)" : ""));
		}

		public void Stop () {
			if (playing) { Debug.Log ("[Audio] stop " + clipName (clip)); }
			playing = false;
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume = 1f) {
			Debug.Log ("[Audio] play " + clipName (clip) + " at volume " + f2 (volume));
		}

		static string clipName (AudioClip c) { return c == null ? "(no clip)" : c.name; }
		internal static string f2 (float f) { return f.ToString ("F2", CultureInfo.InvariantCulture); }
	}

	public class Animator : Behaviour {
		/// <summary>An animation event: when the parameter is set (a trigger, or a bool turned on;
		/// "" means when the animator starts), the clip calls the method after the delay.</summary>
		public class AnimationEvent {
			public string parameter;
			public float delay;
			public string function;
		}

		public List<AnimationEvent> events = new List<AnimationEvent> ();
		[NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object> ();

		/// <summary>For the scene stand-in: lists an event of this animator's clips.</summary>
		public Animator AddEvent (string parameter, float delay, string function) {
			events.Add (new AnimationEvent { parameter = parameter, delay = delay, function = function });
			return this;
		}

		public void SetTrigger (string name) {
			parameters[name] = true;
			play (name);
		}


		/// <summary>For the scene stand-in: the object's image shows only while the bool is on, as
		/// its clips would draw it.</summary>
		public Animator ShowsWhile (string boolParameter) {
			shownBy = boolParameter;
			return this;
		}

		string shownBy;

		public void SetBool (string name, bool value) {
			bool was = GetBool (name);
			parameters[name] = value;
			if (value && !was) { play (name); }
			if (name == shownBy) { show (); }
		}

		void show () {
			UnityEngine.UI.Graphic g = GetComponent<UnityEngine.UI.Graphic> ();
			if (g != null) { g.enabled = GetBool (shownBy); }
		}

		public bool GetBool (string name) {
			object v;
			return parameters.TryGetValue (name, out v) && v is bool && (bool)v;
		}


		internal override void Woken () {
			if (shownBy != null) { show (); }
			play ("");
		}

		void play (string parameter) {
			foreach (AnimationEvent e in events) {
				if (e.parameter != parameter) { continue; }
				string function = e.function;
				Engine.After (e.delay, null, () => {
					if (this && enabled && gameObject.activeInHierarchy) { gameObject.SendMessage (function); }
				});
			}
		}
	}

	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5f;

		/// <summary>Orthographic: the screen maps onto the view box around the camera.</summary>
		public Vector3 ScreenToWorldPoint (Vector3 p) {
			float aspect = (float)Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, p.z);
		}
	}

	public static class GUI {
		/// <summary>What OnGUI drew this frame, for the Player's `screen`.</summary>
		public static readonly List<string> drawn = new List<string> ();

		public static void Box (Rect position, string text) {
			if (!string.IsNullOrEmpty (text)) { drawn.Add (text); }
		}

		public static void Label (Rect position, string text) {
			drawn.Add (text);
		}
	}

	/// <summary>Answers only the calls CommonFuncs makes (activity, context, package manager,
	/// package name, package info); the version name is the game assembly's version.</summary>
	public class AndroidJavaObject : IDisposable {
		protected string kind;

		public AndroidJavaObject (string className, params object[] args) {
			kind = className;
		}

		public T Call<T> (string methodName, params object[] args) {
			object r = null;
			switch (methodName) {
			case "getApplicationContext": r = new AndroidJavaObject ("android.content.Context"); break;
			case "getPackageManager": r = new AndroidJavaObject ("android.content.pm.PackageManager"); break;
			case "getPackageName": r = game ().GetName ().Name; break;
			case "getPackageInfo": r = new AndroidJavaObject ("android.content.pm.PackageInfo"); break;
			default: throw new Exception ("AndroidJavaException: java.lang.NoSuchMethodError: " + methodName);
			}
			return (T)r;
		}

		public T GetStatic<T> (string fieldName) {
			object r = null;
			switch (fieldName) {
			case "currentActivity": r = new AndroidJavaObject ("android.app.Activity"); break;
			case "GET_ACTIVITIES": r = 1; break;
			default: throw new Exception ("AndroidJavaException: java.lang.NoSuchFieldError: " + fieldName);
			}
			return (T)r;
		}

		public T Get<T> (string fieldName) {
			if (fieldName == "versionName" && kind == "android.content.pm.PackageInfo") {
				return (T)(object)game ().GetName ().Version.ToString (3);
			}
			throw new Exception ("AndroidJavaException: java.lang.NoSuchFieldError: " + fieldName);
		}

		static Assembly game () {
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies ()) {
				if (a.GetName ().Name == "Assembly-CSharp") { return a; }
			}
			return Assembly.Load ("Assembly-CSharp");
		}

		public void Dispose () {
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base (className) {
		}
	}
}
