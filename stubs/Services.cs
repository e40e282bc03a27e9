// Stand-ins for GoogleAnalytics (prints each hit), UnifiedIO (real files under the data folder)
// and AntialiasingAsPostEffect (holds its mode).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GoogleAnalytics
{
	public static void StartTracking() { Debug.Log("[GoogleAnalytics] tracking started"); }

	public static class Client
	{
		public static void SendEventHit(string category, string action, string label, int value)
		{
			Debug.Log("[GoogleAnalytics] event " + category + ": " + action);
		}
		public static void SendScreenHit(string screenName) { Debug.Log("[GoogleAnalytics] screen " + screenName); }
	}
}

public enum AAMode { FXAA3, SSAA }

public class AntialiasingAsPostEffect : MonoBehaviour
{
	public AAMode mode;
}

namespace UnifiedIO
{
	static class Root
	{
		internal static string Full(string path) { return System.IO.Path.Combine(Application.persistentDataPath, path.TrimStart('/')); }
	}

	public static class Directory
	{
		public static bool Exists(string path) { return System.IO.Directory.Exists(Root.Full(path)); }
		public static void Create(string path) { System.IO.Directory.CreateDirectory(Root.Full(path)); }
		/// <summary>The names of the folder's files, relative to it.</summary>
		public static IEnumerable<string> EnumerateFiles(string path)
		{
			return System.IO.Directory.EnumerateFiles(Root.Full(path)).Select(f => System.IO.Path.GetFileName(f)).OrderBy(f => f, System.StringComparer.Ordinal);
		}
	}

	public static class File
	{
		public static bool Exists(string path) { return System.IO.File.Exists(Root.Full(path)); }
		public static byte[] ReadBytes(string path) { return System.IO.File.ReadAllBytes(Root.Full(path)); }
		public static void WriteBytes(string path, byte[] data)
		{
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Root.Full(path)));
			System.IO.File.WriteAllBytes(Root.Full(path), data);
		}
		public static void CreateEmpty(string path) { WriteBytes(path, new byte[0]); }
		public static System.IO.Stream GetWriteStream(string path) { return System.IO.File.Create(Root.Full(path)); }
		public static System.IO.Stream GetReadStream(string path) { return System.IO.File.OpenRead(Root.Full(path)); }
	}

	public static class SystemIO
	{
		public static class Path
		{
			public static string GetFullPath(string path) { return Root.Full(path); }
		}
	}
}
