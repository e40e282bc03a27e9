/*
 * Each test builds a Game, which writes the two-square test page into a fresh resources folder,
 * then runs the program once on a command list that opens that page first. The assertions then
 * read back the PNG shots and the `ui` printouts that the run left in the data folder. Pixel
 * checks use the commands' bottom-left origin and allow a difference of 2 per colour channel, so
 * each check asks whether a screen point shows a given colour after a given step.
 */
using Xunit;

// Fill, lines, eraser, stamps, colour, zoom, undo and clear on the test page of two squares.
public class DrawingTests
{
	[Fact]
	public void FillFillsOneRegionRecoloursAndUndoes()
	{
		var game = new Game();
		// Trace: tapping Left fills that square with the first colour (red), Color3 recolours it
		// green, the first undo brings back red, the second undo gives white, and a tap on the
		// outline point Line must fill nothing.
		game.Run(Game.OnPage(Game.Tap(Game.Left), "shot 1.png", "press DrawerMain ChangeCurColor Color3", Game.Tap(Game.Left), "shot 2.png",
			"press DrawerMain UndoLastDraw", "shot 3.png", "press DrawerMain UndoLastDraw", "shot 4.png", Game.Tap(Game.Line), "shot 5.png"));
		Shot first = game.Shot("1.png"), recoloured = game.Shot("2.png"), undone = game.Shot("3.png"), empty = game.Shot("4.png"), line = game.Shot("5.png");
		Assert.True(first.Is(Game.Left.x, Game.Left.y, Shot.Red));
		Assert.True(first.Is(Game.Right.x, Game.Right.y, Shot.White));
		Assert.True(first.Is(Game.Line.x, Game.Line.y, Shot.Black));
		// (180, 386) lies between the two squares, so white here shows that the fill stayed inside
		// one region.
		Assert.True(first.Is(180, 386, Shot.White));
		Assert.True(recoloured.Is(Game.Left.x, Game.Left.y, Shot.Green));
		Assert.True(undone.Is(Game.Left.x, Game.Left.y, Shot.Red));
		Assert.True(empty.Is(Game.Left.x, Game.Left.y, Shot.White));
		// Tapping the black outline must leave no red or green anywhere on the screen, while the
		// outline itself stays black.
		Assert.Equal(0, line.Count(Shot.Red) + line.Count(Shot.Green));
		Assert.True(line.Is(Game.Line.x, Game.Line.y, Shot.Black));
	}

	[Fact]
	public void LinesDotsAndTheEraser()
	{
		var game = new Game();
		// A red line is drawn at y 300, then blue (Color5) is chosen through the fill tool before
		// a second line at y 250 and a dot at (180, 200). Undo takes only the dot, and the eraser
		// then runs over the blue line. The closing 560 moves go round a circle of radius 130
		// around (180, 350), 18 moves a lap, so about 31 laps make one very long stroke.
		game.Run(Game.OnPage("press ToolLine set_isOn true", "drag 60 300 300 300", "press ToolFill set_isOn true", "press DrawerMain ChangeCurColor Color5",
			"press ToolLine set_isOn true", "drag 60 250 300 250", "tap 180 200", "shot line.png",
			"press DrawerMain UndoLastDraw", "shot undone.png", "press ToolEraser set_isOn true", "drag 60 250 300 250", "shot erased.png", "down 310 350")
			.Concat(Enumerable.Range(1, 560).Select(i => "move " + (int)(180 + 130 * Math.Cos(i * Math.PI / 9)) + " " + (int)(350 + 130 * Math.Sin(i * Math.PI / 9))))
			.Append("up 310 350").ToArray());
		// Color5 as it shows on the screen.
		var blue = (26, 77, 230);
		Shot line = game.Shot("line.png"), undone = game.Shot("undone.png"), erased = game.Shot("erased.png");
		Assert.True(line.Is(180, 300, Shot.Red));
		Assert.True(line.Is(180, 250, blue) && line.Is(80, 250, blue) && line.Is(280, 250, blue));
		Assert.True(line.Is(180, 200, blue));
		// White at y 230, between the line at 250 and the dot at 200, keeps the two marks apart.
		Assert.True(line.Is(180, 230, Shot.White));
		Assert.True(undone.Is(180, 250, blue) && undone.Is(180, 200, Shot.White));
		Assert.True(erased.Is(180, 250, Shot.White) && erased.Is(100, 250, Shot.White));
		// The long circular stroke is checked only through the output: no IndexOutOfRangeException
		// may have been logged.
		Assert.DoesNotContain("IndexOutOfRangeException", game.Output);
	}

	[Fact]
	public void StampsArePlacedMovedDeletedInTheWastebasketAndUndone()
	{
		var game = new Game();
		// The stamp is placed at (180, 220), held for 8 frames, then dragged, with `ui` printed
		// once while it is held and once after release. A second drag ends at (180, 60) to delete
		// it, and each change is undone in turn. The eraser, a slightly moving tap, an eraser
		// stroke, a stroke cut short by a pinch, and a final stamp that is erased follow.
		game.Run(Game.OnPage("press ToolStamp set_isOn true", "press stampDrawerObject SelectStamp Stamp0", "tap 180 220", "shot placed.png",
			"down 180 220", "frames 8", "move 200 230", "move 250 240", "ui", "up 250 240", "shot moved.png", "ui",
			"press DrawerMain UndoLastDraw", "shot back.png",
			"down 180 220", "frames 8", "move 180 150", "move 180 60", "up 180 60", "shot deleted.png",
			"press DrawerMain UndoLastDraw", "shot restored.png",
			"press ToolEraser set_isOn true", "tap 180 220", "shot erased.png", "press DrawerMain UndoLastDraw", "shot unerased.png",
			"down 180 220", "move 190 225", "up 190 225", "shot tapped.png", "press ToolFill set_isOn true", Game.Tap(Game.Left),
			"press ToolEraser set_isOn true", "drag 100 440 140 440", "shot stroke.png", "frames 1",
			"down 100 250", "move 150 250", "pinch 150 250 200 250 150 250 200 250 1", "up 200 250", "press DrawerMain UndoLastDraw", "shot cancelled.png",
			"press ToolStamp set_isOn true", "tap 250 200", "press ToolEraser set_isOn true", "tap 250 200", "shot last.png"));
		Shot placed = game.Shot("placed.png"), moved = game.Shot("moved.png"), back = game.Shot("back.png");
		Assert.True(placed.Is(180, 220, Shot.Stamp));
		// UI(0) was printed during the drag and UI(1) after the release, so SelectBar shows only
		// once the stamp has been let go.
		Assert.DoesNotContain("CanvasScreen/SelectBar", game.UI(0));
		Assert.Contains("CanvasScreen/SelectBar", game.UI(1));
		Assert.True(moved.Is(250, 240, Shot.Stamp) && !moved.Is(150, 220, Shot.Stamp));
		Assert.True(back.Is(180, 220, Shot.Stamp) && !back.Is(250, 240, Shot.Stamp) && back.Is(Game.Left.x, Game.Left.y, Shot.White));
		// The drag that ends at (180, 60) must leave no stamp pixel anywhere.
		Assert.Equal(0, game.Shot("deleted.png").Count(Shot.Stamp));
		Assert.True(game.Shot("restored.png").Is(180, 220, Shot.Stamp));
		Assert.Equal(0, game.Shot("erased.png").Count(Shot.Stamp));
		Assert.True(game.Shot("unerased.png").Is(180, 220, Shot.Stamp));
		// a tap that moves a little still only takes the stamp, and leaves no point for the next stroke
		Assert.Equal(0, game.Shot("tapped.png").Count(Shot.Stamp));
		Shot stroke = game.Shot("stroke.png");
		// The eraser stroke at y 440 clears the filled left square there, while y 392 below it
		// keeps its red.
		Assert.True(stroke.Is(120, 440, Shot.White) && stroke.Is(120, 392, Shot.Red));
		// a stroke cancelled by a second finger leaves no undo step behind, and the next tap takes a stamp again
		Assert.True(game.Shot("cancelled.png").Is(120, 440, Shot.Red));
		Assert.Equal(0, game.Shot("last.png").Count(Shot.Stamp));
	}

	[Fact]
	public void PinchZoomsWithinItsRangeAndClearResetsIt()
	{
		var game = new Game();
		// The first pinch spreads the fingers from 60 to 240 pixels apart, four times as far. The
		// second pinch closes them from 320 to 4 pixels apart, and the third spreads them from 20
		// to 340 pixels apart in 4 steps.
		game.Run(Game.OnPage(Game.Tap(Game.Left), "shot before.png", "pinch 150 380 210 380 60 380 300 380", "shot zoomed.png",
			"pinch 20 380 340 380 178 380 182 380", "shot out.png", "pinch 170 380 190 380 10 380 350 380 4", "shot max.png",
			"press DrawerMain ClearCanvas", "shot cleared.png"));
		int before = game.Shot("before.png").Count(Shot.Red);
		Shot zoomed = game.Shot("zoomed.png");
		// Because the count measures area, more than twice as many red pixels means the zoom rose
		// above about 1.4.
		Assert.True(zoomed.Count(Shot.Red) > 2 * before);
		Assert.True(zoomed.Is(100, 380, Shot.Red) && zoomed.Is(180, 380, Shot.White) && zoomed.Is(30, 200, Shot.Red));
		// Zooming out far past the start must come back to exactly the starting red count, so the
		// start is the smallest zoom.
		Assert.Equal(before, game.Shot("out.png").Count(Shot.Red));
		// An area at most 16 times the start holds the zoom to about 4 times, however far the
		// fingers spread.
		Assert.True(game.Shot("max.png").Count(Shot.Red) <= 16 * before);
		Shot cleared = game.Shot("cleared.png");
		Assert.Equal(0, cleared.Count(Shot.Red));
		// Clearing removes the fill and the zoom but keeps the page's black outline.
		Assert.True(cleared.Is(Game.Line.x, Game.Line.y, Shot.Black));
	}

	[Fact]
	public void AskClearOpensThePopupWhoseYesClearsTheCanvas()
	{
		var game = new Game();
		// The first askClear comes while nothing is drawn, the second after the left square has
		// been filled. The popup must appear only the second time and close again on Yes.
		game.Run(Game.OnPage("press DrawerMain askClear", "ui", Game.Tap(Game.Left), "press DrawerMain askClear", "ui", "press PopupManager ClearPopupYes", "ui", "shot clear.png"));
		Assert.DoesNotContain("ClearPopup", game.UI(0));
		Assert.Contains("PopupContainer/ClearPopup", game.UI(1));
		Assert.DoesNotContain("ClearPopup", game.UI(2));
		Assert.True(game.Shot("clear.png").Is(Game.Left.x, Game.Left.y, Shot.White));
	}
}
