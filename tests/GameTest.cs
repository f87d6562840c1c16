using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The game keeps its state in static fields, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh start of the game: a new engine, no objects, the game's static
/// fields back to their initial values, and PlayerPrefs in a folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		StartGame();
	}

	/// <summary>
	/// Quits (PlayerPrefs are written) and starts the game again on the same device. The run that
	/// quits must have logged no errors, since starting again clears them.
	/// </summary>
	protected void Restart()
	{
		Assert.Empty(EngineHost.errors);
		StartGame();
	}

	void StartGame()
	{
		PlayerPrefs.Save();
		var statics = InitialStatics;
		EngineHost.persistentDataPath = dataPath;
		EngineHost.systemLanguage = SystemLanguage.English;
		EngineHost.platform = RuntimePlatform.Android;
		EngineHost.Reset();
		EngineHost.SeedRandom(7);
		foreach (var field in statics) field.Key.SetValue(null, Copy(field.Value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance)));
		// The game's own random numbers start from a fixed seed too, so a run plays the same way each time.
		typeof(GameUtility).GetField("rnd", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Random(7));
	}

	/// <summary>The game's static fields as its types' initializers left them, taken once.</summary>
	static readonly Dictionary<FieldInfo, object> InitialStatics = TakeInitialStatics();

	static Dictionary<FieldInfo, object> TakeInitialStatics()
	{
		EngineHost.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Dictionary<FieldInfo, object> statics = new Dictionary<FieldInfo, object>();
		foreach (Type type in typeof(GameManager).Assembly.GetTypes())
		{
			if (type.IsDefined(typeof(CompilerGeneratedAttribute)) || type.ContainsGenericParameters) continue;
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) statics[f] = Copy(f.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
		}
		return statics;
	}

	/// <summary>A deep copy of plain data; engine objects, strings and delegates are shared.</summary>
	static object Copy(object value, Dictionary<object, object> copies)
	{
		if (value == null) return null;
		Type type = value.GetType();
		if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate || value is UnityEngine.Object || value is MemberInfo) return value;
		if (copies.TryGetValue(value, out object done)) return done;
		if (value is Array array)
		{
			Array copy = (Array)array.Clone();
			copies[value] = copy;
			if (array.Rank == 1) for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), copies), i);
			return copy;
		}
		object made = RuntimeHelpers.GetUninitializedObject(type);
		copies[value] = made;
		for (Type t = type; t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				f.SetValue(made, Copy(f.GetValue(value), copies));
		return made;
	}

	public void Dispose()
	{
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	/// <summary>A blank object, as the scene holds it, under the parent if one is given.</summary>
	public static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		return go;
	}

	/// <summary>Blank objects along a path of names under the root ("a/b/c"), reusing those that exist.</summary>
	protected static GameObject MakePath(GameObject root, string path)
	{
		GameObject current = root;
		foreach (string name in path.Split('/'))
		{
			Transform found = current.transform.Find(name);
			current = found != null ? found.gameObject : Make(name, current);
		}
		return current;
	}

	/// <summary>Adds a T to a blank object at each path under the root; returns the last one.</summary>
	protected static T AddAt<T>(GameObject root, params string[] paths) where T : Component
	{
		T last = null;
		foreach (string path in paths) last = MakePath(root, path).AddComponent<T>();
		return last;
	}

	/// <summary>
	/// Fills the component's empty public fields of object types with blank objects of each field's
	/// type, named as the field, as loading a scene fills them.
	/// </summary>
	public static T Fill<T>(T component) where T : Component
	{
		foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.GetValue(component) is UnityEngine.Object existing && existing) continue;
			if (f.FieldType == typeof(GameObject)) f.SetValue(component, Make(f.Name, component.gameObject));
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
				f.SetValue(component, f.FieldType == typeof(Transform) ? Make(f.Name, component.gameObject).transform : Make(f.Name, component.gameObject).AddComponent(f.FieldType));
		}
		return component;
	}
}
