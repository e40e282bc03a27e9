// Stand-in for the Unity engine: textures (PNG through StbImageSharp), sprites, a plain software
// camera, Resources, Animator and Collider2D.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8, RGB24, RGBA32, ARGB32 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
		internal Color32[] pixels;
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color32[width * height];
		}

		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult image;
			try { image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			width = image.Width;
			height = image.Height;
			pixels = new Color32[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int s = ((height - 1 - y) * width + x) * 4;
					// An Alpha8 texture keeps only the alpha: it reads as white.
					pixels[y * width + x] = format == TextureFormat.Alpha8
						? new Color32(255, 255, 255, image.Data[s + 3])
						: new Color32(image.Data[s], image.Data[s + 1], image.Data[s + 2], format == TextureFormat.RGB24 ? (byte)255 : image.Data[s + 3]);
				}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			var data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					int d = ((height - 1 - y) * width + x) * 4;
					data[d] = c.r; data[d + 1] = c.g; data[d + 2] = c.b; data[d + 3] = format == TextureFormat.RGB24 ? (byte)255 : c.a;
				}
			using (var stream = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		/// <summary>
		/// Apply does nothing because the software renderer reads pixels directly, whereas Unity
		/// uploads the changed pixels to the GPU here.
		/// </summary>
		public void Apply() { }

		/// <summary>Copies a rectangle of RenderTexture.active into this texture.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			RenderTexture rt = RenderTexture.active;
			if (rt == null) return;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
					if (sx < 0 || sy < 0 || sx >= rt.width || sy >= rt.height || dx >= width || dy >= height) continue;
					pixels[dy * width + dx] = rt.pixels[sy * rt.width + sx];
				}
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}
	}

	public class Material : Object { public Color color = Color.white; }
	public class Font : Object { }

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; }
		internal Vector2 pivotNormalized;
		public Vector2 pivot { get { return new Vector2(pivotNormalized.x * rect.width, pivotNormalized.y * rect.height); } }
		public Bounds bounds
		{
			get
			{
				var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
				return new Bounds(new Vector3((0.5f - pivotNormalized.x) * size.x, (0.5f - pivotNormalized.y) * size.y, 0), size);
			}
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivotNormalized = pivot, pixelsPerUnit = pixelsPerUnit, name = "" };
		}
	}

	/// <summary>Where a camera draws: world to pixel mapping and alpha blending.</summary>
	internal sealed class RenderView
	{
		internal Color32[] pixels;
		internal int width, height;
		internal float left, bottom, unitsPerPixel;

		internal float WorldX(int px) { return left + (px + 0.5f) * unitsPerPixel; }
		internal float WorldY(int py) { return bottom + (py + 0.5f) * unitsPerPixel; }
		internal int FirstPixelX(float wx) { return Math.Max(0, (int)Math.Ceiling((wx - left) / unitsPerPixel - 0.5f)); }
		internal int FirstPixelY(float wy) { return Math.Max(0, (int)Math.Ceiling((wy - bottom) / unitsPerPixel - 0.5f)); }
		internal int LastPixelX(float wx) { return Math.Min(width - 1, (int)Math.Ceiling((wx - left) / unitsPerPixel - 0.5f) - 1); }
		internal int LastPixelY(float wy) { return Math.Min(height - 1, (int)Math.Ceiling((wy - bottom) / unitsPerPixel - 0.5f) - 1); }

		internal void Blend(int index, Color c)
		{
			if (c.a <= 0) return;
			Color d = pixels[index];
			float a = Mathf.Clamp(c.a, 0, 1);
			pixels[index] = new Color(c.r * a + d.r * (1 - a), c.g * a + d.g * (1 - a), c.b * a + d.b * (1 - a), 1);
		}
	}

	public class Renderer : Behaviour
	{
		public int sortingLayerID;
		public int sortingOrder;
		public Material material;
		internal virtual void Draw(RenderView view) { }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = sprite.bounds;
				Vector3 s = transform.lossyScale, p = transform.position;
				var size = new Vector3(Math.Abs(local.size.x * s.x), Math.Abs(local.size.y * s.y), 0);
				return new Bounds(new Vector3(p.x + local.center.x * s.x, p.y + local.center.y * s.y, p.z), size);
			}
		}

		internal override void Draw(RenderView view)
		{
			if (sprite == null || sprite.texture == null) return;
			Texture2D tex = sprite.texture;
			Bounds b = bounds;
			if (b.size.x <= 0 || b.size.y <= 0) return;
			Rect r = sprite.rect;
			int x0 = view.FirstPixelX(b.min.x), x1 = view.LastPixelX(b.max.x);
			int y0 = view.FirstPixelY(b.min.y), y1 = view.LastPixelY(b.max.y);
			for (int py = y0; py <= y1; py++)
			{
				int ty = (int)Mathf.Clamp((int)(r.y + (view.WorldY(py) - b.min.y) / b.size.y * r.height), 0, tex.height - 1);
				for (int px = x0; px <= x1; px++)
				{
					int tx = (int)Mathf.Clamp((int)(r.x + (view.WorldX(px) - b.min.x) / b.size.x * r.width), 0, tex.width - 1);
					view.Blend(py * view.width + px, (Color)tex.pixels[ty * tex.width + tx] * color);
				}
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public RenderTexture targetTexture;
		public int cullingMask = -1;
		public Color backgroundColor = Color.white;

		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float upp = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * upp, c.y + (p.y - Screen.height / 2f) * upp, p.z);
		}

		/// <summary>
		/// Render draws only into targetTexture and does nothing when it is null, unlike Unity,
		/// which then renders to the screen. Drawing is an orthographic pass over renderers on the
		/// CPU.
		/// </summary>
		public void Render()
		{
			if (targetTexture != null) RenderInto(targetTexture.pixels, targetTexture.width, targetTexture.height);
		}

		/// <summary>Every active renderer on a layer of cullingMask, by sortingLayerID then sortingOrder.</summary>
		internal void RenderInto(Color32[] pixels, int width, int height)
		{
			Color32 background = backgroundColor;
			for (int i = 0; i < pixels.Length; i++) pixels[i] = background;
			float upp = 2 * orthographicSize / height;
			Vector3 c = transform.position;
			var view = new RenderView { pixels = pixels, width = width, height = height, unitsPerPixel = upp, left = c.x - width / 2f * upp, bottom = c.y - height / 2f * upp };
			var renderers = Scene.all.Where(g => g.activeInHierarchy && ((cullingMask >> g.layer) & 1) == 1)
				.SelectMany(g => g.components.OfType<Renderer>()).Where(r => r.enabled && !r.destroyed)
				.OrderBy(r => r.sortingLayerID).ThenBy(r => r.sortingOrder).ToList();
			foreach (Renderer r in renderers) r.Draw(view);
		}
	}

	public class Collider2D : Behaviour
	{
		/// <summary>
		/// A collider takes its bounds from the SpriteRenderer on its own object, or a zero-size
		/// box at the transform when there is none. BoxCollider2D has no size or offset of its own,
		/// unlike Unity.
		/// </summary>
		public Bounds bounds { get { SpriteRenderer r = GetComponent<SpriteRenderer>(); return r == null ? new Bounds(transform.position, Vector3.zero) : r.bounds; } }
		public bool OverlapPoint(Vector2 p) { return bounds.Contains(p); }
	}

	public class BoxCollider2D : Collider2D { }

	public class Animator : Behaviour
	{
		/// <summary>
		/// This Animator only stores bool parameters by name; it has no states, transitions or
		/// clips, so setting a bool changes nothing else.
		/// </summary>
		internal SortedDictionary<string, bool> bools = new SortedDictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
	}

	/// <summary>Loads from UNITY_RESOURCES (if set), then the Resources folder beside the program.</summary>
	public static class Resources
	{
		/// <summary>
		/// Assets are read from files on disk at each call: PNGs become Sprites or Texture2Ds, and
		/// .bytes and .txt become TextAssets. Unity instead loads assets built into the player.
		/// </summary>
		static IEnumerable<string> Folders()
		{
			string extra = Settings.Get("UNITY_RESOURCES", null);
			if (extra != null) yield return extra;
			yield return Path.Combine(AppContext.BaseDirectory, "Resources");
		}

		static string FindFile(string path, params string[] extensions)
		{
			foreach (string folder in Folders())
				foreach (string ext in extensions)
				{
					string file = Path.Combine(folder, path + ext);
					if (File.Exists(file)) return file;
				}
			return null;
		}

		static Object FromFile(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			byte[] data = File.ReadAllBytes(file);
			if (!file.EndsWith(".png")) return new TextAsset { bytes = data, name = name };
			var tex = new Texture2D(2, 2) { name = name };
			tex.LoadImage(data);
			if (type == typeof(Texture2D)) return tex;
			var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			sprite.name = name;
			return sprite;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string file = type == typeof(Sprite) || type == typeof(Texture2D) ? FindFile(path, ".png")
				: type == typeof(TextAsset) ? FindFile(path, ".bytes", ".txt") : FindFile(path, ".png", ".bytes", ".txt");
			if (file == null) return null;
			return FromFile(file, type == typeof(Sprite) ? type : typeof(Texture2D));
		}

		public static Object[] LoadAll(string path)
		{
			var found = new List<Object>();
			foreach (string folder in Folders())
			{
				string dir = Path.Combine(folder, path);
				if (Directory.Exists(dir))
					found.AddRange(Directory.GetFiles(dir, "*.png").OrderBy(f => f, StringComparer.Ordinal).Select(f => FromFile(f, typeof(Sprite))));
			}
			return found.ToArray();
		}

		/// <summary>
		/// Ignores type and always returns a new Font named after path, whether or not Unity has
		/// such a built-in resource.
		/// </summary>
		public static Object GetBuiltinResource(Type type, string path) { return new Font { name = path }; }
		/// <summary>
		/// Does nothing, unlike Unity, which frees unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
