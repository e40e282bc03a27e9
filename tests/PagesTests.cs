/*
 * Drives a Game harness through scripted command strings and checks the coloring pages, saving and
 * the gallery against screenshot pixels, saved files and logged output. The commands include
 * frames, presses on named objects, taps, drags, pauses, shots and UI dumps. Game.OnPage wraps
 * commands so that they run with a page open, and Saved reads back which drawings exist in the
 * harness data folder. Several tests run more than once on one Game, so drawings saved by an
 * earlier Run are what a later Run opens from the gallery.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using Xunit;

// Pages, saving and the gallery.
public class PagesTests
{
	/// <summary>
	/// Lists saved drawings by taking each file in the data folder, or in a subfolder such as
	/// "clear" or "mystery", that ends in _total.png and stripping that suffix, so "X_total.png"
	/// yields "X". An empty folder argument means the data folder itself.
	/// </summary>
	static string[] Saved(Game game, string folder = "")
	{
		return Directory.GetFiles(Path.Combine(game.Data, folder), "*_total.png").Select(f => Path.GetFileName(f).Replace("_total.png", "")).ToArray();
	}

	[Fact]
	public void APageOpensScaledAndCentredWithTheFillTool()
	{
		var game = new Game();
		game.Run(Game.OnPage("shot page.png", "ui"));
		Shot page = game.Shot("page.png");
		// A line pixel is black and the left region is white, so the page opens with nothing
		// filled yet.
		Assert.True(page.Is(Game.Line.x, Game.Line.y, Shot.Black) && page.Is(Game.Left.x, Game.Left.y, Shot.White));
		Assert.True(page.Is(324, 386, Shot.Black) && page.Is(180, 386, Shot.White) && page.Is(180, 290, Shot.White));
		Assert.Contains("ExtendedBar/ToolFill [up=True] on", game.UI());
		Assert.Contains("[GoogleAnalytics] screen _New: Canvas: Clear Coloring Page: Princess_face_9", game.Output);
	}

	[Fact]
	public void TallScreensUseThe1024Pages()
	{
		var game = new Game();
		game.Env["UNITY_SCREEN"] = "720x1280";
		game.Run(Game.OnPage("shot page.png"));
		Shot page = game.Shot("page.png");
		Assert.True(page.Is(72, 773, Shot.Black) && page.Is(324, 773, Shot.White));
	}

	[Fact]
	public void TheBlankPageOpensEmptyWithTheLineTool()
	{
		var game = new Game();
		game.Run("frames 3", "press WindowManager OpenClearPage", "frames 2", "shot blank.png", "ui");
		// At least Width × (Height − 133) pixels must be white, so the page area shows no line
		// art.
		Assert.True(game.Shot("blank.png").Count(Shot.White) >= Game.Width * (Game.Height - 133));
		Assert.Matches(@"ToolLine \[[^\]]*\] on", game.UI());
		Assert.DoesNotContain("ToolFill", game.UI());
	}

	[Fact]
	public void TheMysteryPageHidesItsLinesUntilRegionsAreFilled()
	{
		var game = new Game();
		game.AllPages();
		// The left region is tapped between the two shots, so hidden shows the page before any
		// fill and filled shows it after one.
		game.Run("frames 3", "press WindowManager OpenMysteryPage", "frames 3", "shot hidden.png", Game.Tap(Game.Left), "shot filled.png");
		Shot hidden = game.Shot("hidden.png"), filled = game.Shot("filled.png");
		// No black pixel at all before filling means the line art is hidden.
		Assert.Equal(0, hidden.Count(Shot.Black));
		// After one fill, the filled region is red and the line beside it shows as white, while
		// the untouched right region stays white.
		Assert.True(filled.Is(Game.Left.x, Game.Left.y, Shot.Red) && filled.Is(Game.Line.x, Game.Line.y, Shot.White) && filled.Is(Game.Right.x, Game.Right.y, Shot.White));
		Assert.Contains("[GoogleAnalytics] screen _New: Canvas: Mystery Page", game.Output);
	}

	[Fact]
	public void SaveWritesFourFilesUnderATimestampedNameThenWritesOverThem()
	{
		var game = new Game();
		// Fills left, places a stamp at (180, 220) and saves, then fills right and saves again;
		// both saves must land under the same name.
		game.Run(Game.OnPage(Game.Tap(Game.Left), "press ToolStamp set_isOn true", "press stampDrawerObject SelectStamp Stamp0", "tap 180 220",
			"press SaveLoad SaveTotalDrawing", "press ToolFill set_isOn true", Game.Tap(Game.Right), "press SaveLoad SaveTotalDrawing"));
		// Assert.Single shows that the second save wrote over the first set of files and did not
		// add a second name.
		string name = Assert.Single(Saved(game));
		// The name is the page name followed by six underscore-separated two-digit fields.
		Assert.Matches(new Regex(@"^Princess_face_9\d\d_\d\d_\d\d_\d\d_\d\d_\d\d$"), name);
		Assert.Contains("<spriteName>tiara_4</spriteName>", File.ReadAllText(Path.Combine(game.Data, name + ".xml")));
		Shot clean = new Shot(Path.Combine(game.Data, name + "_clean.png")), share = new Shot(Path.Combine(game.Data, name + "_share.png"));
		Shot total = new Shot(Path.Combine(game.Data, name + "_total.png"));
		Assert.Equal(Game.Width, clean.Width);
		// The clean image is full width while the total image is a third of it.
		Assert.Equal(Game.Width / 3, total.Width);
		Assert.Equal(0, clean.Count(Shot.Stamp));
		// Saved images sit 133 pixels higher than the screen, so the stamp tapped at y 220 is
		// looked for at y 87. The share image has the stamp and the second fill, while the clean
		// image has no stamp.
		Assert.True(share.Is(180, 220 - 133, Shot.Stamp) && share.Is(Game.Right.x, Game.Right.y - 133, Shot.Red));
		Assert.True(clean.Is(Game.Left.x, Game.Left.y - 133, Shot.Red));
		Assert.True(total.Count(Shot.Stamp) > 0);
		Assert.Contains("GalleryButton", game.Run("frames 2", "ui"));
	}

	[Fact]
	public void PausingWithAChangedDrawingSavesIt()
	{
		var game = new Game();
		game.Run(Game.OnPage("pause"));
		// Pausing on an unchanged page saves nothing; after one fill, a pause saves exactly one
		// drawing.
		Assert.Empty(Saved(game));
		game.Run(Game.OnPage(Game.Tap(Game.Left), "pause"));
		Assert.Single(Saved(game));
	}

	[Fact]
	public void TheGalleryListsNewestFirstAndOpensDrawingsWithTheirStamps()
	{
		var game = new Game();
		game.AllPages();
		game.Run(Game.OnPage(Game.Tap(Game.Left), "press ToolStamp set_isOn true", "press stampDrawerObject SelectStamp Stamp0", "tap 180 220",
			"press WindowManager CanvasToIndex", "frames 30", "press WindowManager OpenClearPage", "frames 2", "drag 60 250 300 250",
			"press WindowManager CanvasToIndex", "frames 30", "press WindowManager OpenMysteryPage", "frames 3", Game.Tap(Game.Left), "press WindowManager CanvasToIndex", "frames 3"));
		string page = Saved(game).Single(), blank = "clear/" + Saved(game, "clear").Single(), mystery = "mystery/" + Saved(game, "mystery").Single();
		Assert.Matches(new Regex(@"^mystery/Princess[\w-]+_\d\d_\d\d_\d\d_\d\d_\d\d_\d\d$"), mystery);
		// The saves happen in the order page, blank, mystery, so newest first would be mystery,
		// blank, page. Backdating the mystery total file by a minute makes it the oldest, which
		// gives the expected blank, page, mystery.
		File.SetLastWriteTime(Path.Combine(game.Data, mystery + "_total.png"), DateTime.Now.AddMinutes(-1));

		game.Run("frames 3", "press WindowManager ShowGallery", "ui", "press " + page + " Click", "ui", "press WindowManager OpenActiveThumbnail", "frames 3",
			"shot page.png", "down 180 220", "frames 8", "move 220 260", "up 220 260", "shot dragged.png", "press WindowManager CanvasToIndex", "frames 3",
			"press " + blank + " Click", "press WindowManager OpenActiveThumbnail", "frames 3", "shot blank.png", "press WindowManager CanvasToIndex", "frames 3",
			"press " + mystery + " Click", "press WindowManager OpenActiveThumbnail", "frames 3", "shot mystery.png");
		string[] order = game.UI().Split('\n').Where(l => l.EndsWith("_total.png>")).ToArray();
		// Split('/', 5) leaves the rest of the path joined in the fifth piece, so cutting it
		// before "/ClearColoringpageImage" keeps the clear/ or mystery/ prefix and yields names
		// comparable with blank and mystery.
		Assert.Equal(new[] { blank, page, mystery }, order.Select(l => l.Split('/', 5)[4].Split("/ClearColoringpageImage")[0]));
		Assert.Contains("PopupContainer/SavedDrawingPopup", game.UI(1));
		Shot opened = game.Shot("page.png"), dragged = game.Shot("dragged.png");
		Assert.True(opened.Is(Game.Left.x, Game.Left.y, Shot.Red) && opened.Is(180, 220, Shot.Stamp) && opened.Is(Game.Line.x, Game.Line.y, Shot.Black));
		// Holding on the stamp at (180, 220) for eight frames and moving to (220, 260) drags it,
		// so it shows at the new point and no longer at (150, 200).
		Assert.True(dragged.Is(220, 260, Shot.Stamp) && !dragged.Is(150, 200, Shot.Stamp));
		Assert.True(game.Shot("blank.png").Is(180, 250, Shot.Red));
		Shot mysteryShot = game.Shot("mystery.png");
		Assert.True(mysteryShot.Is(Game.Left.x, Game.Left.y, Shot.Red) && mysteryShot.Is(Game.Line.x, Game.Line.y, Shot.White));
	}

	[Fact]
	public void BinaryStampFilesOpenTheirStampsAndOtherTypesNone()
	{
		var game = new Game();
		game.Run(Game.OnPage(Game.Tap(Game.Left), "press ToolStamp set_isOn true", "press stampDrawerObject SelectStamp Stamp0", "tap 100 220", "press SaveLoad SaveTotalDrawing"));
		string name = Saved(game).Single(), file = Path.Combine(game.Data, name);
		// Writes a binary .csl stamp list with a stamp at (260, 220) beside the saved drawing,
		// whose .xml still holds the stamp placed at (100, 220).
		using (var stream = File.Create(file + ".csl"))
			new BinaryFormatter().Serialize(stream, new List<StampSaveObject> { new StampSaveObject(260, 220, 400, 400, "tiara_4", 3) });
		string[] open = { "frames 3", "press WindowManager ShowGallery", "press " + name + " Click", "press WindowManager OpenActiveThumbnail", "frames 3", "shot open.png", "ui" };
		game.Run(open);
		// With both files present, the drawing opens with the .xml stamp only.
		Assert.True(game.Shot("open.png").Is(100, 220, Shot.Stamp) && !game.Shot("open.png").Is(260, 220, Shot.Stamp));
		File.Delete(file + ".xml");
		// Once the .xml is deleted, the same open commands show the .csl stamp instead.
		game.Run(open);
		Assert.True(game.Shot("open.png").Is(260, 220, Shot.Stamp) && !game.Shot("open.png").Is(100, 220, Shot.Stamp));

		using (var stream = File.Create(file + ".csl"))
			new BinaryFormatter().Serialize(stream, new List<string> { "tiara_4" });
		game.Run(open);
		Assert.Equal(0, game.Shot("open.png").Count(Shot.Stamp));
		Assert.Contains("SerializationException", game.Output);
		Assert.Contains("CanvasScreen", game.UI());
	}
}
