// Plain stand-in for the Unity engine: assets (textures, meshes, materials, shaders, text),
// rendering components that only hold their state (there is no renderer), particles, curves,
// PlayerPrefs kept in a file, Resources read from a folder, and the small static services
// (Debug, Input, Application, AudioListener). Written from the game's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using StbImageSharp;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			Resize(width, height);
		}

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			pixels = new Color[w * h];
		}

		// Out-of-range coordinates are clamped, as with a clamped texture.
		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				pixels[y * width + x] = color;
		}

		// Decodes PNG or JPEG bytes; the texture takes the image's size. Row 0 is the bottom.
		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			Resize(image.Width, image.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
				}
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Mesh : Object
	{
		readonly List<int[]> submeshes = new List<int[]> { new int[0] };

		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public Bounds bounds;

		public int subMeshCount
		{
			get { return submeshes.Count; }
			set
			{
				while (submeshes.Count < value)
					submeshes.Add(new int[0]);
				if (submeshes.Count > value)
					submeshes.RemoveRange(value, submeshes.Count - value);
			}
		}

		public int[] triangles
		{
			get { return submeshes.SelectMany(s => s).ToArray(); }
			set
			{
				subMeshCount = 1;
				SetTriangles(value, 0);
			}
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			submeshes[submesh] = (int[])triangles.Clone();
			RecalculateBounds();
		}

		public int[] GetTriangles(int submesh)
		{
			return (int[])submeshes[submesh].Clone();
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			bounds = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices)
				bounds.Encapsulate(v);
		}

		// Each vertex takes the normalized sum of its triangles' face normals.
		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			int[] all = triangles;
			for (int i = 0; i + 2 < all.Length; i += 3)
			{
				Vector3 n = Vector3.Cross(vertices[all[i + 1]] - vertices[all[i]], vertices[all[i + 2]] - vertices[all[i]]);
				normals[all[i]] += n;
				normals[all[i + 1]] += n;
				normals[all[i + 2]] += n;
			}
			for (int i = 0; i < normals.Length; i++)
				normals[i] = normals[i].normalized;
		}
	}

	public class MeshFilter : Component
	{
		/// <summary>
		/// Here mesh and sharedMesh are one field. In Unity, reading mesh first gives the filter
		/// its own copy of the shared mesh, so edits made through it do not reach other filters
		/// that share that mesh.
		/// </summary>
		public Mesh mesh;

		public Mesh sharedMesh
		{
			get { return mesh; }
			set { mesh = value; }
		}
	}

	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}

		// The mesh's bounds taken through the object's world transform.
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Bounds local = filter != null && filter.mesh != null ? filter.mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
				Bounds world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z);
					world.Encapsulate(transform.TransformPoint(corner));
				}
				return world;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
	}

	// Sized to the mesh when added, as the engine does.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void Added()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter != null && filter.mesh != null)
			{
				center = filter.mesh.bounds.center;
				size = filter.mesh.bounds.size;
			}
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;

		internal override void Added()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter != null)
				sharedMesh = filter.mesh;
		}
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
	}

	public class Shader : Object
	{
		internal Shader(string name)
		{
			this.name = name;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : string.Empty;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			textures = new Dictionary<string, Texture>(source.textures);
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetTexture(string property, Texture texture)
		{
			textures[property] = texture;
		}

		public Texture GetTexture(string property)
		{
			return textures.TryGetValue(property, out Texture t) ? t : null;
		}

		public void SetFloat(string property, float value)
		{
			floats[property] = value;
		}

		public float GetFloat(string property)
		{
			return floats.TryGetValue(property, out float f) ? f : 0f;
		}

		public void SetColor(string property, Color color)
		{
			colors[property] = color;
		}

		public Color GetColor(string property)
		{
			return colors.TryGetValue(property, out Color c) ? c : Color.white;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys.OrderBy(k => k.time).ToArray();
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		// Hermite interpolation between the two keys around time; outside the keys it holds the
		// end values.
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			if (time >= keys[keys.Length - 1].time)
				return keys[keys.Length - 1].value;
			int i = 1;
			while (keys[i].time < time)
				i++;
			Keyframe a = keys[i - 1], b = keys[i];
			float dt = b.time - a.time;
			float t = (time - a.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
		}
	}

	// Plays for its duration from the moment it is added or played; there is no simulation.
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		bool playing;
		float startTime;
		internal bool emissionEnabled = true;

		internal override void Added()
		{
			Play(false);
		}

		public struct EmissionModule
		{
			internal ParticleSystem system;

			public bool enabled
			{
				get { return system.emissionEnabled; }
				set { system.emissionEnabled = value; }
			}
		}

		public EmissionModule emission
		{
			get { return new EmissionModule { system = this }; }
		}

		public bool isPlaying
		{
			get { return playing && Time.time - startTime < duration; }
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
			{
				ps.playing = true;
				ps.startTime = Time.time;
			}
		}

		public bool IsAlive(bool withChildren = true)
		{
			if (isPlaying)
				return true;
			return withChildren && GetComponentsInChildren<ParticleSystem>().Any(ps => ps != this && ps.isPlaying);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// <summary>
	/// Input values are plain fields here, so the example (or a test) sets what the device would.
	/// </summary>
	public static class Input
	{
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static bool[] mouseButtonDown = new bool[3];

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		/// <summary>
		/// This returns the stored flag for as long as it is set, whereas Unity's is true only
		/// during the frame the button went down. A caller must therefore clear the flag after the
		/// frame it means to press in.
		/// </summary>
		public static bool GetMouseButtonDown(int button)
		{
			return mouseButtonDown[button];
		}
	}

	public struct Touch
	{
		public TouchPhase phase;
	}

	public enum TouchPhase
	{
		Began,
		Stationary
	}

	public static class Application
	{
		/// <summary>
		/// Here version is a fixed, writable field; in Unity it is read-only and comes from the
		/// build's player settings.
		/// </summary>
		public static string version = "1.0";
		public static string bundleIdentifier = "com.example.puzzle";

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		// PERSISTENT_DATA_PATH points it elsewhere, so tests and tries start afresh.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), bundleIdentifier);
				return path;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		// There is no renderer: each segment is logged on one line.
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
		{
			Console.WriteLine("DrawLine " + start + " -> " + end + " " + color + " " + duration + "s");
		}
	}

	/// <summary>
	/// Int and string preferences, kept in a JSON file under Application.persistentDataPath.
	/// Save writes it, and so does the end of the program, as when the engine quits.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					if (values == null)
						AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
					loadedFrom = FilePath;
					values = File.Exists(loadedFrom)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
		}

		public static void SetString(string key, string value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static void Save()
		{
			if (values == null)
				return;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
		}
	}

	/// <summary>
	/// Loads from the Resources folder beside the program, by path without extension. Text
	/// gives a TextAsset, PNG/JPEG a Texture2D, a .shader a Shader named by its Shader "..." line
	/// and a .prefab an empty GameObject (the project's art is blank placeholders).
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out Object cached) && cached != null)
				return cached;
			string stem = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(stem);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(stem) + ".*").FirstOrDefault() : null;
			if (file == null)
				return null;
			Object asset;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt":
					asset = new TextAsset { text = File.ReadAllText(file) };
					break;
				case ".png":
				case ".jpg":
					Texture2D texture = new Texture2D(2, 2);
					texture.LoadImage(File.ReadAllBytes(file));
					asset = texture;
					break;
				case ".shader":
					string line = File.ReadLines(file).First(l => l.TrimStart().StartsWith("Shader"));
					asset = new Shader(line.Split('"')[1]);
					break;
				case ".prefab":
					asset = new GameObject(Path.GetFileNameWithoutExtension(file), true);
					break;
				default:
					return null;
			}
			if (!(asset is GameObject) && !(asset is Shader))
				asset.name = Path.GetFileNameWithoutExtension(file);
			loaded[path] = asset;
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}
	}

	/// <summary>
	/// Reads file:// addresses at once; there is no network here.
	/// </summary>
	public class WWW
	{
		readonly byte[] bytes;

		public WWW(string url)
		{
			Uri uri = new Uri(url);
			if (uri.IsFile && File.Exists(uri.LocalPath))
				bytes = File.ReadAllBytes(uri.LocalPath);
		}

		public bool isDone
		{
			get { return true; }
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				if (bytes != null)
					t.LoadImage(bytes);
				return t;
			}
		}
	}
}
