// Stand-in for the Unity engine, not Unity itself: the host's side. What Unity's player loop, scene
// loading and input would do, for the start and the tests: scenes and prefabs are registered
// here, frames of 0.02 s run here, and Reset clears everything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int due;
		}

		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
		internal static bool building;
		internal static string activeScene = "", pendingScene;
		static int frame;
		static List<Routine> routines = new List<Routine> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		/// <summary>
		/// Keeps an inactive object across scenes, for PhotonNetwork.Instantiate to copy by name.
		/// </summary>
		public static void AddPrefab (GameObject prefab)
		{
			prefab.SetActive (false);
			prefab.kept = true;
			prefabs [prefab.name] = prefab;
		}

		/// <summary>
		/// The object of that name, active or not; an active one first.
		/// </summary>
		public static GameObject Find (string name)
		{
			return GameObject.all.Where (g => g.name == name).OrderBy (g => !g.activeInHierarchy).FirstOrDefault ();
		}

		public static void SetAxis (string axisName, float value)
		{
			Input.axes [axisName] = value;
		}

		public static void Reset ()
		{
			foreach (GameObject g in GameObject.all.ToArray ())
				g.Kill (false);
			scenes.Clear ();
			prefabs.Clear ();
			routines.Clear ();
			Input.axes.Clear ();
			PlayerPrefs.prefs.Clear ();
			Physics.touching.Clear ();
			AudioListener.volume = 1;
			frame = 0;
			activeScene = "";
			pendingScene = null;
		}

		/// <summary>
		/// Destroys what DontDestroyOnLoad didn't keep, builds the scene, then wakes it.
		/// </summary>
		public static void Load (string scene)
		{
			foreach (GameObject g in GameObject.all.ToArray ())
				if (g.transform.parent == null && !g.kept)
					g.Kill (true);
			activeScene = scene;
			building = true;
			try {
				scenes [scene] ();
			} finally {
				building = false;
			}
			foreach (GameObject g in GameObject.all.ToArray ())
				if (g.transform.parent == null && g.activeInHierarchy)
					g.WakeAll ();
		}

		static bool Live (Behaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// One frame: Start, physics, Update, coroutines, LateUpdate, then a scene asked for. A scene
		/// asked for between frames, by the host's clicks, loads first.
		/// </summary>
		public static void Step ()
		{
			LoadPending ();
			frame++;
			MonoBehaviour[] waiting;
			while ((waiting = Object.FindObjectsOfType<MonoBehaviour> ().Where (b => b.enabled && !b.started).ToArray ()).Length > 0) {
				foreach (MonoBehaviour b in waiting) {
					if (Live (b) && !b.started) {
						b.started = true;
						Send (b, "Start");
					}
				}
			}
			Physics.Step ();
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour> ())
				if (Live (b) && b.started)
					Send (b, "Update");
			foreach (Routine r in routines.ToArray ()) {
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
					routines.Remove (r);
				else if (r.due <= frame && !Advance (r))
					routines.Remove (r);
			}
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour> ())
				if (Live (b) && b.started)
					Send (b, "LateUpdate");
			LoadPending ();
		}

		static void LoadPending ()
		{
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				Load (scene);
			}
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (Advance (r))
				routines.Add (r);
		}

		/// <summary>
		/// Runs the coroutine to its next yield: null or a number waits a frame, WaitForSeconds waits game time.
		/// </summary>
		static bool Advance (Routine r)
		{
			try {
				if (!r.body.MoveNext ())
					return false;
			} catch (Exception e) {
				Report (e);
				return false;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.due = frame + (wait == null ? 1 : Math.Max (1, (int)Math.Ceiling (wait.seconds / Time.deltaTime - 0.001)));
			return true;
		}

		/// <summary>
		/// A method of that name and parameter count, private ones and those of base classes included.
		/// </summary>
		internal static MethodInfo Find (Type type, string name, int count)
		{
			string key = type.FullName + "." + name + "/" + count;
			MethodInfo found;
			if (!methods.TryGetValue (key, out found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType)
					found = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (m => m.Name == name && m.GetParameters ().Length == count);
				methods [key] = found;
			}
			return found;
		}

		internal static void Send (Component c, string method)
		{
			MethodInfo m = Find (c.GetType (), method, 0);
			if (m != null)
				Call (c, m, new object[0]);
		}

		internal static void Call (object target, MethodInfo m, object[] args)
		{
			try {
				m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Report (e.InnerException);
			}
		}

		/// <summary>
		/// A script's exception is printed and the frame goes on, as in Unity.
		/// </summary>
		public static void Report (Exception e)
		{
			Console.WriteLine ("error: " + e.GetType ().Name + ": " + e.Message);
		}
	}
}
