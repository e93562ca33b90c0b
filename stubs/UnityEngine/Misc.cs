// Stand-in for the Unity engine, not Unity itself: log, time, input, prefs, sound, rendering,
// attributes and scenes. Sounds print what they do instead of playing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Always 0.02 here, so each frame is 0.02 s of game time; in Unity this is how long the
		/// last frame took.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Input
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static float GetAxis (string axisName)
		{
			float value;
			// An axis nobody has set reads 0 here; Unity throws an ArgumentException for an axis
			// not set up in its input settings.
			axes.TryGetValue (axisName, out value);
			return value;
		}
	}

	/// <summary>
	/// Kept in memory for the life of the process.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object> ();

		static T Get<T> (string key, T defaultValue)
		{
			object value;
			return prefs.TryGetValue (key, out value) && value is T ? (T)value : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "") { return Get (key, defaultValue); }
		public static int GetInt (string key, int defaultValue = 0) { return Get (key, defaultValue); }
		public static void SetString (string key, string value) { prefs [key] = value; }
		public static void SetInt (string key, int value) { prefs [key] = value; }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;

		public void Play () { Print ("play"); }
		/// <summary>
		/// The delay is ignored and the sound prints as started at once; Unity starts it after
		/// delay seconds.
		/// </summary>
		public void PlayDelayed (float delay) { Print ("play"); }
		public void Stop () { Print ("stop"); }

		void Print (string what)
		{
			Console.WriteLine ("sound: " + name + " " + what + " (volume " + AudioListener.volume + ")");
		}
	}

	public class Texture : Object {}

	public class Sprite : Object {}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		Material own;
		public bool receiveShadows = true;
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
		public Rendering.LightProbeUsage lightProbeUsage = Rendering.LightProbeUsage.BlendProbes;

		public Material material { get { return own ?? (own = new Material ()); } }
	}

	public class MeshRenderer : Renderer {}

	public class SpriteRenderer : Renderer {}

	public class Canvas : Behaviour {}

	public static class QualitySettings
	{
		public static int GetQualityLevel ()
		{
			// Always 0 here; Unity returns the index of the quality level in use.
			return 0;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class ContextMenuItemAttribute : Attribute
	{
		public ContextMenuItemAttribute (string name, string function) {}
	}

	[AttributeUsage (AttributeTargets.All)]
	public class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute (string menuName) {}
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On }

	public enum LightProbeUsage { Off, BlendProbes }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadScene (string sceneName)
		{
			EngineHost.pendingScene = sceneName;
		}

		public static Scene GetActiveScene ()
		{
			return new Scene { name = EngineHost.activeScene };
		}
	}
}
