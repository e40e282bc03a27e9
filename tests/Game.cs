/*
 * Sets up a private install of the program for one test and runs it as a child process, `dotnet
 * <program> <command file>`, with its settings given through environment variables. Construction
 * writes the test page, a thumbnail and a stamp as PNG files into the resources folder, and Run
 * writes the commands into the data folder and captures everything the program prints. Shots and
 * the PlayerPrefs file land in that same data folder, where Shot, Prefs and SetPrefs read them. UI
 * cuts single `ui` printouts out of the captured output, and Serve points the settings URL at a
 * one-shot local listener for the next Run.
 */
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Text;

/// <summary>The program as a user starts it: a command file, the settings of HOST.md, a data
/// folder of its own, and pages and stamps of our own making in UNITY_RESOURCES.</summary>
public sealed class Game
{
	public const int Width = 360, Height = 640;
	// where the test page's two squares and a line of the left one land on a 360x640 screen
	public static readonly (int x, int y) Left = (100, 386), Right = (262, 386), Line = (36, 386);

	public readonly string Data = Directory.CreateTempSubdirectory("data").FullName;
	public readonly string Resources = Directory.CreateTempSubdirectory("resources").FullName;
	public readonly Dictionary<string, string> Env = new Dictionary<string, string> {
		["UNITY_SCREEN"] = Width + "x" + Height,
		["UNITY_URL_MAP"] = "https://settings.example/=http://127.0.0.1:9/",
	};
	public string Output = "";

	public Game()
	{
		// The 480 page holds two square outlines, x 10 to 90 and 110 to 190, y 20 to 130, in a
		// 200x150 image. The 1024 page holds one square, x 10 to 190.
		Page("ColoringPages/480/Princess_face_9", (x, y) => Square(x, y, 10, 90) || Square(x, y, 110, 190));
		Page("ColoringPages/1024/Princess_face_9", (x, y) => Square(x, y, 10, 190));
		Png("ColoringPageThumbnails/Princess_face_9.png", 4, 4, (x, y) => (0, 0, 255, 255));
		Png("Stamps/tiara_4.png", 20, 20, (x, y) => (200, 0, 200, 255));
	}

	/// <summary>The test page under every page name, for the mystery page's random choice.</summary>
	public void AllPages()
	{
		// Only the 480 copy is duplicated, and that file is written by the constructor.
		foreach (string page in new[] { "Princess_face_1", "Princess_princess-in-dress_5_UPDATED", "Princess_princess-in-dress_3_UPDATED", "Princess-and-horse_6", "Princess-and-horse_7" })
			File.Copy(Path.Combine(Resources, "ColoringPages/480/Princess_face_9.bytes"), Path.Combine(Resources, "ColoringPages/480/" + page + ".bytes"));
	}

	static bool Square(int x, int y, int x0, int x1)
	{
		// True only on an outline 3 pixels thick. For x0 = 10: x = 12 is on it (12 - 10 < 3),
		// while (50, 75) is inside the square but off the outline.
		return x >= x0 && x <= x1 && y >= 20 && y <= 130 && (x - x0 < 3 || x1 - x < 3 || y - 20 < 3 || 130 - y < 3);
	}

	public void Page(string path, Func<int, int, bool> line)
	{
		// Outline pixels are opaque black and every other pixel is fully transparent.
		Png(path + ".bytes", 200, 150, (x, y) => line(x, y) ? (0, 0, 0, 255) : (0, 0, 0, 0));
	}

	public void Png(string path, int w, int h, Func<int, int, (int, int, int, int)> pixel)
	{
		// Row-major RGBA, 4 bytes a pixel. With w = 200, pixel (1, 0) starts at byte 4 and (0, 1)
		// at byte 800.
		var data = new byte[w * h * 4];
		for (int y = 0; y < h; y++)
			for (int x = 0; x < w; x++)
			{
				var (r, g, b, a) = pixel(x, y);
				data[(y * w + x) * 4] = (byte)r; data[(y * w + x) * 4 + 1] = (byte)g; data[(y * w + x) * 4 + 2] = (byte)b; data[(y * w + x) * 4 + 3] = (byte)a;
			}
		string file = Path.Combine(Resources, path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		using var stream = File.Create(file);
		new StbImageWriteSharp.ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
	}

	public string Run(params string[] commands)
	{
		string file = Path.Combine(Data, "commands.txt");
		File.WriteAllLines(file, commands);
		// The working directory is Data, so relative shot names such as "1.png" are written where
		// Shot looks for them.
		var start = new ProcessStartInfo("dotnet", "\"" + typeof(GameStart).Assembly.Location + "\" \"" + file + "\"") { RedirectStandardOutput = true, WorkingDirectory = Data };
		start.Environment["UNITY_DATA"] = Data;
		start.Environment["UNITY_RESOURCES"] = Resources;
		// Env is applied after the two folder variables, so an entry there with the same key
		// overrides them.
		foreach (var setting in Env) start.Environment[setting.Key] = setting.Value;
		using var process = Process.Start(start);
		// The output is read to its end before WaitForExit, so the child cannot stall on a full
		// output pipe.
		Output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return Output;
	}

	/// <summary>Opens the test page (fill tool on, first colour chosen), then the commands.</summary>
	public static string[] OnPage(params string[] commands)
	{
		// Three frames let the scene start up. Pressing Click on the page's object then opens it,
		// and three more frames let it appear.
		return new[] { "frames 3", "press Princess_face_9 Click", "frames 3" }.Concat(commands).ToArray();
	}

	public static string Tap((int x, int y) p) { return "tap " + p.x + " " + p.y; }

	public Dictionary<string, string> Prefs()
	{
		// Each line is key, type letter, value, separated by tabs. Only the value (the third
		// field) is kept, and a repeated key would make ToDictionary throw.
		return File.ReadAllLines(Path.Combine(Data, "PlayerPrefs.txt")).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[2]);
	}

	public void SetPrefs(params (string key, object value)[] prefs)
	{
		string file = Path.Combine(Data, "PlayerPrefs.txt");
		var lines = File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();
		foreach (var (key, value) in prefs)
		{
			// An earlier line for the same key is dropped first, so the last value given wins.
			lines.RemoveAll(l => l.StartsWith(key + "\t"));
			// int is written as "i", float as "f", and every other type, strings included, as "s".
			lines.Add(key + "\t" + (value is int ? "i" : value is float ? "f" : "s") + "\t" + Convert.ToString(value, CultureInfo.InvariantCulture));
		}
		File.WriteAllLines(file, lines);
	}

	/// <summary>Settings that show every promo at once, as if they came from the web.</summary>
	public void PromoSettings(string popup, params (string key, object value)[] more)
	{
		SetPrefs(Promo(popup).Append(("lastConfigUpdate", 1f)).ToArray());
		SetPrefs(more);
	}

	public static (string key, object value)[] Promo(string popup)
	{
		return new (string, object)[] { ("configUpdate", 0), ("start_delay", 1), ("start_freq", 1), ("popup_at_start", popup),
			("popup_at_back_to_index", popup), ("popup_at_app_close", popup), ("popup_at_interstitial_close", popup),
			("popup_at_back_from_opened_ad", popup), ("min_seconds_before_first_promoscreen", 0), ("min_seconds_between_promoscreens", 0),
			("buttons_on_index", "review,iap,moreapps,facebook"), ("specific_app_packagename", "com.coloring.horse"),
			("schedule_push_notifications", 1), ("min_memory_for_review", 900), ("min_screenheight_for_review", 600),
			("ad_networks", "admob"), ("use_superawesome_banner", 0) };
	}

	public static string Xml((string key, object value)[] settings)
	{
		// Values are inserted with their default string form and are not escaped.
		return "<root>" + string.Concat(settings.Select(s => "<" + s.key + ">" + s.value + "</" + s.key + ">")) + "</root>";
	}

	/// <summary>The lines that the n-th `ui` printed.</summary>
	public string UI(int n = 0)
	{
		// The loop echoes each command as "> command". Part n + 1 after splitting on "> ui\n" is
		// the n-th printout, cut off at the next echoed command; UI(0) takes part 1.
		return Output.Split("> ui\n")[n + 1].Split("\n> ")[0];
	}

	public Shot Shot(string name) { return new Shot(Path.Combine(Data, name)); }

	/// <summary>Serves one settings XML on 127.0.0.1 for the next run.</summary>
	public HttpListener Serve(string xml)
	{
		var listener = new HttpListener();
		// The port is drawn from 20000 to 39999.
		int port = 20000 + Random.Shared.Next(20000);
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		// The environment is read only when Run starts, so this redirect applies from the next Run
		// on.
		Env["UNITY_URL_MAP"] = "https://settings.example/=http://127.0.0.1:" + port + "/";
		// One BeginGetContext call, so only the first request gets the XML.
		listener.BeginGetContext(result => {
			var context = listener.EndGetContext(result);
			byte[] body = Encoding.UTF8.GetBytes(xml);
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}, null);
		return listener;
	}
}

/// <summary>A shot, read back with x and y as the commands give them (origin bottom left).</summary>
public sealed class Shot
{
	readonly StbImageSharp.ImageResult image;
	public Shot(string file) { image = StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(file), StbImageSharp.ColorComponents.RedGreenBlue); }
	public int Width { get { return image.Width; } }
	public (int r, int g, int b) this[int x, int y]
	{
		// Rows are flipped so that y counts from the bottom: with a height of 640, y = 0 reads row
		// 639. RGB gives 3 bytes per pixel.
		get { int i = ((image.Height - 1 - y) * image.Width + x) * 3; return (image.Data[i], image.Data[i + 1], image.Data[i + 2]); }
	}
	public static readonly (int, int, int) White = (255, 255, 255), Black = (0, 0, 0), Red = (230, 26, 26), Green = (51, 178, 51), Stamp = (200, 0, 200);
	public bool Is(int x, int y, (int r, int g, int b) color)
	{
		var c = this[x, y];
		// Each channel may differ by at most 2 from the wanted colour.
		return Math.Abs(c.r - color.r) <= 2 && Math.Abs(c.g - color.g) <= 2 && Math.Abs(c.b - color.b) <= 2;
	}
	public int Count((int, int, int) color) { int n = 0; for (int y = 0; y < image.Height; y++) for (int x = 0; x < image.Width; x++) if (Is(x, y, color)) n++; return n; }
}
