// Stand-in for the rest of UnityEngine that the scripts call: maths and colour types, time, the application,
// resources, physics, audio, camera, lights, renderers, particles and meshes. Plain working versions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public override string ToString() => $"({x:F1}, {y:F1})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		/// <summary>
		/// Only t of 1 or more is clamped here, so a negative t extrapolates past a; Unity clamps t
		/// to the range 0 to 1 at both ends.
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => t >= 1f ? b : a + (b - a) * t;
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		/// <summary>
		/// Gives a quaternion with no components, unlike Unity, whose identity is (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color blue => new Color(0, 0, 1);
		public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		public static bool operator !=(Color x, Color y) => !(x == y);
		/// <summary>
		/// As in Vector3.Lerp, a negative t is not clamped here, unlike Unity, which clamps t to
		/// the range 0 to 1.
		/// </summary>
		public static Color Lerp(Color x, Color y, float t) => t >= 1f ? y : new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		public override bool Equals(object o) => o is Color c && this == c;
		public override int GetHashCode() => (r, g, b, a).GetHashCode();
	}

	public struct Color32
	{
		public byte r, g, b, a;
		/// <summary>
		/// Channels are not clamped to the range 0 to 1 before scaling here, unlike Unity, which
		/// clamps them first.
		/// </summary>
		public static implicit operator Color32(Color c) =>
			new Color32 { r = (byte)Math.Round(c.r * 255), g = (byte)Math.Round(c.g * 255), b = (byte)Math.Round(c.b * 255), a = (byte)Math.Round(c.a * 255) };
	}

	public static class Mathf
	{
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Floor(float f) => (float)Math.Floor(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int Abs(int v) => Math.Abs(v);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Print(message.ToString());
	}

	public static class Profiler
	{
		public static uint GetTotalReservedMemory() => (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue);
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1f, fixedDeltaTime = 0.02f;
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; } = ".";
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) => Host.loading = name;

		public static void ExternalEval(string script) => Host.Print("page: " + script);

		public static void ExternalCall(string functionName, params object[] args) =>
			Host.Print("page: " + functionName + "(" + string.Join(", ", args.Select(a => a is string ? "'" + a + "'" : a)) + ")");
	}

	public sealed class TextAsset : Object
	{
		public string text;
	}

	public sealed class AudioClip : Object
	{
		public float length;
	}

	// Loads from the Resources folder copied beside the program: .txt, .wav and blank .prefab files.
	public static class Resources
	{
		internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out var found)) return found;
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			var name = Path.GetFileName(path);
			Object asset = null;
			switch (Path.GetExtension(file))
			{
				case ".txt":
					asset = new TextAsset { text = File.ReadAllText(file), name = name };
					break;
				case ".wav":
					var wav = File.ReadAllBytes(file);
					asset = new AudioClip { length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28), name = name };
					break;
				case ".prefab":
					asset = Host.Asset(new GameObject(name, typeof(MeshRenderer)));
					break;
			}
			return loaded[path] = asset;
		}

		/// <summary>
		/// Does nothing here; Unity frees unreferenced assets.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public enum ForceMode { Force, Impulse }

	public sealed class Rigidbody : Component
	{
		public bool useGravity = true, isKinematic;
		public Vector3 velocity;

		public void AddForce(float x, float y, float z, ForceMode mode) => velocity += new Vector3(x, y, z) * (mode == ForceMode.Impulse ? 1f : Time.deltaTime);

		internal void Step()
		{
			if (isKinematic) return;
			if (useGravity) velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
			transform.position += velocity * Time.deltaTime;
		}
	}

	public sealed class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool loop;
		bool playing;
		float end;

		public bool isPlaying => playing && (loop || Time.time < end);

		public void Play()
		{
			playing = true;
			end = Time.time + (clip.length - time) / pitch;
			Host.Print("play " + clip.name);
		}

		public void Pause()
		{
			playing = false;
			Host.Print("pause " + clip.name);
		}

		public void Stop() => playing = false;
	}

	public sealed class Camera : Component
	{
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
	}

	public sealed class Light : Component
	{
		public Color color = Color.white;
	}

	public sealed class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public Color startColor, endColor;
		public float startWidth, endWidth;

		public void SetVertexCount(int count) => Array.Resize(ref positions, count);
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public sealed class ParticleSystem : Component
	{
		public Color startColor = Color.white;

		/// <summary>
		/// Both methods are empty here, so no particles are emitted or removed, unlike Unity.
		/// </summary>
		public void Play() { }
		public void Clear() { }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color32[] colors32 = new Color32[0];
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
