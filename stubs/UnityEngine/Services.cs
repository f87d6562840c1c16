// Stand-in for Unity's engine services: Time, Input, Screen, PlayerPrefs (kept in a file under
// Application.persistentDataPath, as on a device), Application, Debug, Handheld, Resources (no
// assets exist), SceneManager (records the scene asked for), WWW (no network), GUI and
// RenderSettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		internal static float unscaledDeltaTime;
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode { None = 0, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> nextKeysDown = new HashSet<KeyCode>(), nextKeysUp = new HashSet<KeyCode>();
		internal static readonly List<Touch> nextTouches = new List<Touch>();
		internal static Vector3 nextMousePosition;
		internal static bool nextMouseDown, nextMouseUp;
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static Touch[] touches = new Touch[0];
		static bool mouseDown, mouseUp;

		internal static void NextFrame()
		{
			keysDown = new HashSet<KeyCode>(nextKeysDown); nextKeysDown.Clear();
			keysUp = new HashSet<KeyCode>(nextKeysUp); nextKeysUp.Clear();
			touches = nextTouches.ToArray(); nextTouches.Clear();
			mousePosition = nextMousePosition;
			mouseDown = nextMouseDown; mouseUp = nextMouseUp;
			nextMouseDown = nextMouseUp = false;
		}
		internal static void Reset() { NextFrame(); NextFrame(); nextMousePosition = Vector3.zero; mousePosition = Vector3.zero; }

		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Only button 0 can report a press here; any other button index gives false. Unity also
		/// reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || mouseDown; } }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	/// <summary>A fixed portrait phone screen.</summary>
	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> prefs;
		static string loadedFrom;

		static Dictionary<string, string[]> Prefs
		{
			get
			{
				if (prefs == null)
				{
					loadedFrom = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
					prefs = File.Exists(loadedFrom)
						? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(loadedFrom))
						: new Dictionary<string, string[]>();
					AppDomain.CurrentDomain.ProcessExit -= SaveOnQuit;
					AppDomain.CurrentDomain.ProcessExit += SaveOnQuit;
				}
				return prefs;
			}
		}
		static void SaveOnQuit(object sender, EventArgs e) { Save(); }
		internal static void Reload() { prefs = null; }

		static string Get(string key, string type) { return Prefs.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = new[] { "int", value.ToString() }; }
		public static void SetFloat(string key, float value) { Prefs[key] = new[] { "float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture) }; }
		public static void SetString(string key, string value) { Prefs[key] = new[] { "string", value }; }
		public static void Save()
		{
			if (prefs == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(prefs));
		}
	}

	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { English = 10, Thai = 36 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return EngineHost.platform; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.systemLanguage; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath { get { return EngineHost.persistentDataPath; } }
		public static void OpenURL(string url) { EngineHost.openedUrls.Add(url); }
		public static void Quit() { EngineHost.quitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.log.Add(Convert.ToString(message)); }
		public static void LogWarning(object message) { EngineHost.log.Add("Warning: " + message); }
		public static void LogError(object message) { EngineHost.log.Add("Error: " + message); }
	}

	public static class Handheld
	{
		public static void Vibrate() { EngineHost.vibrations++; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
	}

	public class AsyncOperation
	{
		internal string scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;

		/// <summary>Loading takes a frame; activation waits for allowSceneActivation.</summary>
		internal void Tick()
		{
			if (isDone) return;
			if (progress < 0.9f) { progress = 0.9f; return; }
			if (!allowSceneActivation) return;
			EngineHost.LoadScene(scene);
			progress = 1f;
			isDone = true;
		}
	}

	/// <summary>No assets ship here: a load finds only what the host put in EngineHost.resources, as a blank placeholder.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			return EngineHost.resources.TryGetValue(path, out Object asset) ? asset as T : null;
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return EngineHost.resources.Where(r => r.Key.StartsWith(path + "/")).Select(r => r.Value).OfType<T>().ToArray();
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	/// <summary>There is no network: every request ends at once with an error.</summary>
	public class WWW
	{
		public string url { get; }
		public WWW(string url) { this.url = url; }
		public bool isDone { get { return true; } }
		public string error { get { return "no network"; } }
		public Texture2D texture { get { return new Texture2D(8, 8, TextureFormat.RGB24, false); } }
	}

	public class WWWForm
	{
		public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		public void AddField(string name, string value) { fields[name] = value; }
		public void AddBinaryData(string name, byte[] data, string fileName) { files[name] = data; }
	}

	/// <summary>Immediate-mode GUI: buttons and text fields answer what the host clicked or typed for this frame.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text) { }
		public static string TextField(Rect position, string text) { return EngineHost.guiTyped.TryGetValue(position, out string typed) ? typed : text; }
		/// <summary>
		/// Clicks are matched by caption text, not by the rect. Every button drawn this frame with
		/// a clicked caption returns true, whereas Unity answers only for the button actually
		/// pressed.
		/// </summary>
		public static bool Button(Rect position, string text) { return EngineHost.guiClicked.Contains(text); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation { scene = sceneName };
			EngineHost.loading.Add(op);
			return op;
		}
	}
}
