// Stand-in for the Unity engine's player loop. Not part of Unity's API: the host (a test or the
// example) builds a scene's objects, then calls RunFrame, which does what the engine does each
// frame: Awake/OnEnable as components appear, Start, Update, coroutines, Invoke, legacy
// animation, LateUpdate, OnGUI, end-of-frame coroutines, delayed Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> toWake = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
		static readonly List<Action> endOfFrame = new List<Action>();
		internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
		static bool inFrame;
		internal static int frameCount;

		/// <summary>Errors that a component's message threw; the engine logs them and goes on.</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		/// <summary>What Debug.Log and its kin wrote.</summary>
		public static readonly List<string> log = new List<string>();
		/// <summary>The scenes that SceneManager was asked for, in order.</summary>
		public static readonly List<string> loadedScenes = new List<string>();
		public static readonly List<string> openedUrls = new List<string>();
		/// <summary>Assets that Resources can load, by path; none ship here.</summary>
		public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		public static bool quitRequested;
		public static int vibrations;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "th" ? SystemLanguage.Thai : SystemLanguage.English;
		public static string persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity-standin");
		/// <summary>Text typed into GUI.TextField boxes, by their rectangle, for the next OnGUI.</summary>
		public static readonly Dictionary<Rect, string> guiTyped = new Dictionary<Rect, string>();
		/// <summary>GUI.Button captions that are clicked in the next OnGUI.</summary>
		public static readonly HashSet<string> guiClicked = new HashSet<string>();

		public static string loadedScene { get { return loadedScenes.Count == 0 ? null : loadedScenes[loadedScenes.Count - 1]; } }

		// ---- input for the next frame ----
		public static void KeyDown(KeyCode key) { Input.nextKeysDown.Add(key); }
		public static void KeyUp(KeyCode key) { Input.nextKeysUp.Add(key); }
		public static void MouseDown(Vector3 position) { Input.nextMousePosition = position; Input.nextMouseDown = true; }
		public static void MouseUp(Vector3 position) { Input.nextMousePosition = position; Input.nextMouseUp = true; }
		public static void MouseMove(Vector3 position) { Input.nextMousePosition = position; }
		public static void Touch(Vector2 position, TouchPhase phase) { Input.nextTouches.Add(new Touch { position = position, phase = phase }); }

		/// <summary>Drops every object, coroutine, timer and input and starts time again; PlayerPrefs are read again from persistentDataPath.</summary>
		public static void Reset()
		{
			objects.Clear(); toWake.Clear(); coroutines.Clear(); timers.Clear(); endOfFrame.Clear();
			errors.Clear(); log.Clear(); loadedScenes.Clear(); openedUrls.Clear(); resources.Clear(); guiTyped.Clear(); guiClicked.Clear();
			quitRequested = false; vibrations = 0; inFrame = false; frameCount = 0;
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
			loading.Clear(); Input.Reset(); PlayerPrefs.Reload(); RenderSettings.ambientLight = Color.black;
			// the other stand-ins' state
			NGUITools.Reset(); Facebook.Unity.FB.Reset(); Purchasing.StandInBilling.paying = false;
			Advertisements.Advertisement.Reset(); AdBuddizBinding.Reset(); GoogleMobileAds.Api.InterstitialAd.showFails = false; GoogleMobileAds.Api.InterstitialAd.shown = 0; OneSignal.Reset();
		}

		public static void SeedRandom(int seed) { Random.random = new System.Random(seed); }

		public static void RunFrames(int count, float deltaTime = 1f / 60f) { for (int i = 0; i < count; i++) RunFrame(deltaTime); }

		/// <summary>Runs frames of deltaTime until the given seconds of game time (scaled) have passed.</summary>
		public static void RunFor(float seconds, float deltaTime = 1f / 60f)
		{
			float end = Time.time + seconds;
			for (int i = 0; Time.time < end && i < 1000000; i++) RunFrame(deltaTime);
		}

		/// <summary>One frame of the player loop.</summary>
		public static void RunFrame(float deltaTime = 1f / 60f)
		{
			inFrame = true;
			frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			WakePending();
			foreach (Behaviour b in Live())
				if (!b.started && b.awoken && b.isActiveAndEnabled && b is MonoBehaviour)
				{
					b.started = true;
					object r = Call(b, "Start");
					if (r is IEnumerator e) StartCoroutine((MonoBehaviour)b, e);
				}
			// No FixedUpdate or physics step runs, so, unlike Unity's loop, FixedUpdate and
			// collision or trigger messages are never sent from here.
			Send("Update");
			foreach (Coroutine c in coroutines.ToArray()) if (!c.endOfFrame) Step(c);
			foreach (var t in timers.ToArray())
				if (t.Key <= Time.time && timers.Remove(t)) Guard(t.Value);
			foreach (Behaviour b in Live()) if (b is Animation a && b.isActiveAndEnabled) Guard(() => a.Advance(Time.deltaTime));
			foreach (Behaviour b in Live()) if (b is AudioSource s) s.Advance(Time.deltaTime);
			Send("LateUpdate");
			// OnGUI is called once per frame, while Unity calls it once for each GUI event, layout
			// and repaint included.
			Send("OnGUI");
			guiClicked.Clear(); guiTyped.Clear();
			foreach (Coroutine c in coroutines.ToArray()) if (c.endOfFrame) Step(c);
			foreach (AsyncOperation op in loading.ToArray()) { op.Tick(); if (op.isDone) loading.Remove(op); }
			foreach (Action a in endOfFrame.ToArray()) { endOfFrame.Remove(a); Guard(a); }
			inFrame = false;
		}

		/// <summary>Every live component of the type, on active objects or not.</summary>
		public static List<T> FindAll<T>() where T : Component
		{
			return objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<T>().Where(c => !c.destroyed).ToList();
		}

		static List<Behaviour> Live()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components.ToArray())
					if (c is Behaviour b && !b.destroyed) list.Add(b);
			return list;
		}

		static void Send(string message)
		{
			foreach (Behaviour b in Live())
				if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, message);
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			methods[(type, name)] = found;
			return found;
		}

		static object Call(Behaviour b, string message)
		{
			if (!(b is MonoBehaviour)) return null;
			MethodInfo m = FindMethod(b.GetType(), message);
			if (m == null || m.GetParameters().Length != 0) return null;
			object result = null;
			Guard(() => result = m.Invoke(b, null));
			return result;
		}

		static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				errors.Add(inner);
				log.Add("Exception: " + inner);
			}
		}

		// ---- life cycle ----
		internal static void Appeared(Component c)
		{
			// Outside RunFrame, Awake and OnEnable wait for the next frame; in Unity they run
			// within Instantiate or AddComponent when the object is active.
			if (c is Behaviour b) { if (inFrame) Wake(b); else toWake.Add(b); }
		}

		static void WakePending()
		{
			foreach (Behaviour b in toWake.ToArray()) { toWake.Remove(b); Wake(b); }
		}

		static void Wake(Behaviour b)
		{
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (!b.destroyed && b.enabled && !b.enableSent && b.gameObject.activeInHierarchy) SendEnable(b, true);
		}

		internal static void SendEnable(Behaviour b, bool enable)
		{
			b.enableSent = enable;
			Call(b, enable ? "OnEnable" : "OnDisable");
		}

		internal static List<Behaviour> BehavioursIn(GameObject g, bool activeOnly)
		{
			List<Behaviour> list = new List<Behaviour>();
			if (activeOnly && !g.activeInHierarchy) return list;
			list.AddRange(g.components.OfType<Behaviour>().Where(b => !b.destroyed));
			foreach (Transform child in g.transform.children.ToArray()) list.AddRange(BehavioursIn(child.gameObject, activeOnly));
			return list;
		}

		internal static void Activated(GameObject g)
		{
			foreach (Behaviour b in BehavioursIn(g, true)) { if (inFrame) Wake(b); else if (!toWake.Contains(b)) toWake.Add(b); }
		}

		internal static void Deactivated(List<Behaviour> wereActive)
		{
			foreach (Behaviour b in wereActive)
				if (!b.gameObject.activeInHierarchy)
				{
					coroutines.RemoveAll(c => c.owner == b);
					if (b.enableSent) SendEnable(b, false);
				}
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null)) return;
			if (delay > 0) timers.Add(new KeyValuePair<float, Action>(Time.time + delay, () => DestroyNow(obj)));
			else if (inFrame) endOfFrame.Add(() => DestroyNow(obj));
			else DestroyNow(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray()) DestroyNow(c);
				g.destroyed = true;
				g.transform.SetParent(null);
				objects.Remove(g);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b)
				{
					coroutines.RemoveAll(r => r.owner == b);
					if (b.enableSent) SendEnable(b, false);
					if (b.awoken) Call(b, "OnDestroy");
				}
				c.destroyed = true;
				if (!(c is Transform)) c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		internal static void LoadScene(string name)
		{
			Action load = () =>
			{
				loadedScenes.Add(name);
				foreach (GameObject g in objects.ToArray())
					if (g.transform.parent == null && !g.keptOnLoad) DestroyNow(g);
			};
			// The old root objects are destroyed at the end of this frame, or at once when called
			// outside a frame, and nothing of the named scene is built; Unity loads the scene on
			// the next frame and creates its objects.
			if (inFrame) endOfFrame.Add(load); else load();
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original)
		{
			GameObject source = original is GameObject go ? go : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			foreach (var pair in map) if (pair.Value is Component c) Appeared(c);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { layer = source.layer, hideFlags = source.hideFlags };
			copy.SetActiveQuietly(source.activeSelf);
			copy.transform.SetParent(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component made = (Component)Activator.CreateInstance(c.GetType(), true);
					made.gameObject = copy;
					copy.components.Add(made);
					map[c] = made;
				}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static readonly Assembly engineAssembly = typeof(Object).Assembly;
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool standIn = t.Assembly == engineAssembly || t.Assembly.GetName().Name == "Stubs";
				if (t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A script's public fields are copied whatever their attributes, and its
					// private ones are not, even with SerializeField, while Unity's Instantiate
					// copies serialized fields only. List and Dictionary values become new
					// collections holding the same elements, though Unity does not serialize
					// dictionaries.
					if (!standIn && !f.IsPublic) continue;
					object value = f.GetValue(from);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
					else if (value != null && value.GetType().IsGenericType && value is ICollection
						&& (value.GetType().GetGenericTypeDefinition() == typeof(List<>) || value.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>)))
						value = Activator.CreateInstance(value.GetType(), value);
					f.SetValue(to, value);
				}
			}
			if (from is Behaviour fb) ((Behaviour)to).enabledQuietly = fb.enabled;
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			if (c.done) return;
			if (c.waitFor != null && !c.waitFor.done) return;
			if (c.waitAsync != null && !c.waitAsync.isDone) return;
			if (Time.time < c.resumeTime || frameCount < c.resumeFrame) return;
			c.waitFor = null; c.waitAsync = null; c.endOfFrame = false;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool moved = false;
				Guard(() => moved = top.MoveNext());
				if (!moved) { c.stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (current is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
				else if (current is WaitForEndOfFrame) c.endOfFrame = true;
				else if (current is Coroutine other) c.waitFor = other;
				else if (current is AsyncOperation op) c.waitAsync = op;
				c.resumeFrame = c.endOfFrame ? frameCount : frameCount + 1;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float time)
		{
			timers.Add(new KeyValuePair<float, Action>(Time.time + time, () =>
			{
				if (!owner.destroyed) FindMethod(owner.GetType(), methodName)?.Invoke(owner, null);
			}));
		}

		/// <summary>For the stand-ins of outside services: their answers come on a later frame.</summary>
		public static void NextFrame(Action action)
		{
			int frame = frameCount;
			Action wait = null;
			wait = () => { if (frameCount > frame) action(); else timers.Add(new KeyValuePair<float, Action>(Time.time, wait)); };
			timers.Add(new KeyValuePair<float, Action>(Time.time, wait));
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resumeTime;
		internal int resumeFrame;
		internal bool endOfFrame, done;
		internal Coroutine waitFor;
		internal AsyncOperation waitAsync;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }
}
