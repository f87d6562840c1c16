// Stand-in for Unity's built-in components and assets: legacy Animation (clips built at run time
// play over frames, their curves move the object and their events are sent by name), Animator
// (parameters only; controllers are assets that do not exist here), colliders, renderers, camera,
// particles, audio, lights and textures hold the state that the code sets and reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class AnimationCurve
	{
		readonly List<KeyValuePair<float, float>> keys = new List<KeyValuePair<float, float>>();
		/// <summary>
		/// A key at a time that already has one is inserted after it as a second key; Unity's
		/// AddKey adds nothing in that case and returns -1.
		/// </summary>
		public int AddKey(float time, float value)
		{
			int i = keys.FindIndex(k => k.Key > time);
			if (i < 0) i = keys.Count;
			keys.Insert(i, new KeyValuePair<float, float>(time, value));
			return i;
		}
		internal float length { get { return keys.Count == 0 ? 0 : keys[keys.Count - 1].Key; } }
		internal int count { get { return keys.Count; } }
		/// <summary>Linear between keys, held before the first and after the last.</summary>
		public float Evaluate(float time)
		{
			// Straight lines join the keys here, while Unity's curve follows the keys' tangents,
			// which AddKey(time, value) smooths, so values between keys differ from Unity's.
			if (keys.Count == 0) return 0;
			if (time <= keys[0].Key) return keys[0].Value;
			for (int i = 1; i < keys.Count; i++)
				if (time <= keys[i].Key)
				{
					var a = keys[i - 1]; var b = keys[i];
					return b.Key == a.Key ? b.Value : a.Value + (b.Value - a.Value) * (time - a.Key) / (b.Key - a.Key);
				}
			return keys[keys.Count - 1].Value;
		}
		internal float ValueAt(int index) { return keys[index].Value; }
		internal void NegateKey(int index) { keys[index] = new KeyValuePair<float, float>(keys[index].Key, -keys[index].Value); }
	}

	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
		public SendMessageOptions messageOptions { get; set; }
	}

	public class AnimationClip : Object
	{
		internal readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public bool legacy { get; set; }
		public float length { get { return curves.Values.Select(c => c.length).Concat(events.Select(e => e.time)).DefaultIfEmpty(0).Max(); } }
		/// <summary>
		/// relativePath and type are ignored: each curve is kept only by property name and moves
		/// this object's own Transform, whereas Unity animates the child found at relativePath.
		/// </summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { curves[propertyName] = curve; }
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
		/// <summary>Flips the sign of a rotation key where it is further than 90 degrees from the one before.</summary>
		public void EnsureQuaternionContinuity()
		{
			string[] names = { "localRotation.x", "localRotation.y", "localRotation.z", "localRotation.w" };
			if (!names.All(curves.ContainsKey)) return;
			AnimationCurve[] c = names.Select(n => curves[n]).ToArray();
			for (int i = 1; i < c[0].count; i++)
			{
				float dot = 0;
				for (int k = 0; k < 4; k++) dot += c[k].ValueAt(i - 1) * c[k].ValueAt(i);
				if (dot < 0) for (int k = 0; k < 4; k++) c[k].NegateKey(i);
			}
		}
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal float sampledTime;
		public float time { get; set; }
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;
		bool sampledStart;

		public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip }; }
		public void RemoveClip(string clipName)
		{
			if (states.TryGetValue(clipName, out AnimationState s) && s == playing) playing = null;
			states.Remove(clipName);
		}
		public bool isPlaying { get { return playing != null; } }
		public bool Play(string animation)
		{
			if (!states.TryGetValue(animation, out AnimationState s)) return false;
			playing = s;
			s.time = s.sampledTime = 0;
			sampledStart = false;
			return true;
		}

		/// <summary>
		/// Moves the playing clip on: the events between the time last sampled and the new time are
		/// sent (a time set by the code skips ahead, and its events fire), and the curves applied.
		/// </summary>
		internal void Advance(float deltaTime)
		{
			if (playing == null) return;
			AnimationState s = playing;
			float from = s.sampledTime, to = s.time + deltaTime, length = s.length;
			s.time = s.sampledTime = to;
			Sample(s.clip, Math.Min(to, length));
			foreach (AnimationEvent e in s.clip.events.ToArray())
				if ((e.time > from || (!sampledStart && e.time == from)) && e.time <= to && playing == s)
					gameObject.SendMessage(e.functionName, null, e.messageOptions);
			sampledStart = true;
			if (playing == s && to >= length) playing = null;
		}

		void Sample(AnimationClip clip, float time)
		{
			Transform t = transform;
			Vector3 p = t.localPosition, sc = t.localScale;
			Quaternion r = t.localRotation;
			foreach (var curve in clip.curves)
			{
				float v = curve.Value.Evaluate(time);
				// Only the ten local position, scale and rotation properties move anything; curves
				// on other properties are kept but have no effect, unlike Unity, which animates
				// them.
				switch (curve.Key)
				{
					case "localPosition.x": p.x = v; break;
					case "localPosition.y": p.y = v; break;
					case "localPosition.z": p.z = v; break;
					case "localScale.x": sc.x = v; break;
					case "localScale.y": sc.y = v; break;
					case "localScale.z": sc.z = v; break;
					case "localRotation.x": r.x = v; break;
					case "localRotation.y": r.y = v; break;
					case "localRotation.z": r.z = v; break;
					case "localRotation.w": r.w = v; break;
				}
			}
			t.localPosition = p; t.localScale = sc;
			float m = (float)Math.Sqrt(r.x * r.x + r.y * r.y + r.z * r.z + r.w * r.w);
			if (m > 1e-6f) t.localRotation = new Quaternion(r.x / m, r.y / m, r.z / m, r.w / m);
		}
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}

	public class Collision2D
	{
		public GameObject gameObject { get; set; }
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
	}

	public class Renderer : Component
	{
		Material shared;
		public Material material { get { return shared ?? (shared = new Material()); } set { shared = value; } }
		public int sortingOrder { get; set; }
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public bool autodestruct { get; set; }
	}

	public class Light : Behaviour { }

	/// <summary>An orthographic camera: screen pixels map to world units around its position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// Unlike Unity, the camera's rotation is not applied. With orthographicSize 5 on a
			// 1000-pixel-high screen, one pixel is 0.01 units, so x 600 on a 1000-pixel-wide
			// screen maps to the camera's x plus 1.
			float unit = orthographicSize * 2f / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float unit = orthographicSize * 2f / Screen.height;
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / unit + Screen.width / 2f, (position.y - c.y) / unit + Screen.height / 2f, position.z - c.z);
		}
	}

	public class ParticleSystem : Component
	{
		internal bool emitting = true;
		internal float speed = 5f;
		/// <summary>
		/// No particles exist here, so Clear does nothing; Unity's Clear removes every live
		/// particle.
		/// </summary>
		public void Clear() { }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public MainModule main { get { return new MainModule(this); } }

		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }
			public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
		}
		public struct MainModule
		{
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			public MinMaxCurve startSpeed { get { return system.speed; } set { system.speed = value.constant; } }
		}
		public struct MinMaxCurve
		{
			public float constant;
			public static implicit operator MinMaxCurve(float value) { return new MinMaxCurve { constant = value }; }
		}
	}

	/// <summary>A blank clip; its length is how long a source plays it.</summary>
	public class AudioClip : Object
	{
		/// <summary>
		/// This length is settable and is 1 second unless set; in Unity, length is read-only and
		/// comes from the clip's audio data.
		/// </summary>
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		float playedTime, delay;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float seconds) { delay = seconds; playedTime = 0; isPlaying = clip != null; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; playedTime = 0; }
		internal void Advance(float deltaTime)
		{
			if (!isPlaying) return;
			playedTime += deltaTime;
			if (!loop && playedTime >= delay + clip.length) Stop();
		}
	}

	public class Sprite : Object { }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		/// <summary>
		/// format and mipmap are ignored, so an RGB24 texture keeps whatever alpha is set on it,
		/// while Unity's RGB24 stores no alpha.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			pixels = new Color[width * height];
		}
		public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		/// <summary>Reads the screen, which nothing draws on here: the pixels read are black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}
		/// <summary>
		/// Nothing is uploaded here, unlike Unity, where Apply copies the pixels to the GPU.
		/// </summary>
		public void Apply() { }

		/// <summary>An 8-bit RGBA PNG of the pixels, top row first.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					foreach (float v in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Round(Mathf.Clamp01(v) * 255));
				}
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width); BigEndian(header, 4, (uint)height);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			BigEndian(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(b, 8 + data.Length, ~crc);
			s.Write(b);
		}
	}
}
