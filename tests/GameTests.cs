// The jobs of the game, played through the example's scene, frame and clicks. One game lives in the
// process (main keeps its lists static), so every game test begins with a click on Reset.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {

	// 4 tiles across (MAP_ROWS), 3 down (MAP_COLUMNS), 3 moves.
	static readonly main game = Program.Scene (4, 3, 3);

	/// <summary>
	/// Runs one frame first, so every behaviour in the shared scene has had its Start before any
	/// test clicks.
	/// </summary>
	static GameTests () {
		Program.Frame ();
	}

	static bool OnScreen (Button button) => button.gameObject.activeSelf;

	// Paints the board, one letter a tile as Program.Board prints it.
	static void Paint (string board) {
		// Program.Tiles orders tiles top row first, left to right, the same order Board prints. So
		// letter i paints tile i: "BRGG" + "GGGG" + "GGGG" makes the top row blue, red, green,
		// green.
		var tiles = Program.Tiles ().ToArray ();
		for (int i = 0; i < tiles.Length; i++)
			tiles [i].ChangeColor (Program.colours ["BCWGRY".IndexOf (board [i])]);
	}

	/// <summary>
	/// Makes one click, then checks the printed rows, the move counter label and the score label to
	/// three decimal places.
	/// </summary>
	static void Play (string button, string board, int moves, double score) {
		Assert.True (Program.Click (button));
		Assert.Equal (board, Program.Board ());
		Assert.Equal (moves.ToString (), Program.Label (game.counter));
		Assert.Equal (score, double.Parse (Program.Label (game.ScoreDisplay)), 3);
	}

	// A new board won in two of the three moves, scoring 0.1 and 0.2.
	static void Win () {
		Program.Click ("Reset");
		Paint ("BRGG" + "GGGG" + "GGGG");
		// Button (n) picks Program.colours[n], so red then green floods the lone blue corner tile,
		// then the two red tiles.
		Program.Click ("Button (4)");
		Program.Click ("Button (3)");
	}

	static GameObject[] Tiles () => Program.Tiles ().Select (t => t.gameObject).ToArray ();

	static Button[] ColourButtons => new[] { game.btn1, game.btn2, game.btn3, game.btn4, game.btn5, game.btn6 };

	[Fact]
	public void LevelStartBuildsALinkedBoardOfSixColours () {
		Program.Click ("Reset");
		var tiles = GameObject.FindObjectsOfType<tile> ().ToDictionary (t => t.gameObject.name);
		Assert.Equal (12, tiles.Count);
		for (int i = 0; i < 4; i++)
			for (int j = 0; j < 3; j++) {
				var t = tiles [$"tile({i},{j})"];
				// The first index runs across and the second runs down, so tile(0,0) sits at
				// (-5.5, 4.4, 0) and tile(3,2) at (-2.2, 2.2, 0).
				Assert.Equal (new Vector3 ((i - 5f) * 1.1f, (4f - j) * 1.1f, 0), t.transform.position);
				Assert.Contains (t.GetComponent<MeshRenderer> ().material.color, Program.colours);
				// Only the neighbours inside the 4 by 3 grid count. Corner tile(0,0) expects just
				// tile(1,0) and tile(0,1).
				var neighbours = new[] { (i - 1, j), (i + 1, j), (i, j - 1), (i, j + 1) }
					.Where (n => n.Item1 >= 0 && n.Item1 < 4 && n.Item2 >= 0 && n.Item2 < 3)
					.Select (n => $"tile({n.Item1},{n.Item2})");
				Assert.Equal (neighbours.OrderBy (n => n), t.mL_Adj.Select (a => a.name).OrderBy (n => n));
			}
		Assert.False (OnScreen (game.NextLevelButton));
		Assert.All (ColourButtons, b => Assert.True (OnScreen (b)));
	}

	[Fact]
	public void ColourMoveFloodsTheRegionAndScoresItsTiles () {
		Program.Click ("Reset");
		Paint ("BBGR" + "GBRR" + "WGGY");
		// The flood starts from the top-left region. It expects 0.1 a tile of that region: 3 blue
		// tiles give 0.3, the 7-tile green region adds 0.7, and the 10-tile red region adds 1.0.
		Play ("Button (3)", "GGGR\nGGRR\nWGGY", 2, 0.3);
		Assert.Equal (Color.green, game.btn4.colors.normalColor);
		Assert.Equal (Color.green, game.btn4.colors.highlightedColor);
		Play ("Button (4)", "RRRR\nRRRR\nWRRY", 1, 1.0);
		Play ("Button (2)", "WWWW\nWWWW\nWWWY", 0, 2.0);
		// With no moves left, the click still lowers the counter to -1, but the board and the
		// score stay as they were.
		Play ("Button (5)", "WWWW\nWWWW\nWWWY", -1, 2.0);
	}

	[Fact]
	public void ABoardOfOneColourWinsAndRunningOutOfMovesLoses () {
		Program.Click ("Reset");
		Paint ("BRWG" + "GGGG" + "GGGG");
		Program.Click ("Button (4)");
		Program.Click ("Button (2)");
		// Red, white and green flood regions of 1, 2 and 3 tiles, for 0.6 in all, and the last
		// move leaves one colour.
		Play ("Button (3)", "GGGG\nGGGG\nGGGG", 0, 0.6);
		Assert.True (OnScreen (game.NextLevelButton));
		Assert.All (ColourButtons, b => Assert.False (OnScreen (b)));

		var log = new StringWriter ();
		// Captures Console output, where the stub's Debug.Log writes, so the loss message can be
		// checked.
		Console.SetOut (log);
		Program.Click ("Reset");
		Paint ("BRWG" + "GGGG" + "GGGG");
		Program.Click ("Button (4)");
		Program.Click ("Button (2)");
		// Yellow instead of green leaves two colours once the three moves are used, so this game
		// is expected to be lost.
		Play ("Button (5)", "YYYG\nGGGG\nGGGG", 0, 0.6);
		Assert.Contains ("YOU LOSE", log.ToString ());
		Assert.False (OnScreen (game.NextLevelButton));
	}

	[Fact]
	public void NextLevelKeepsTheScoreAndSparesTheLeftoverMoves () {
		Win ();
		var old = Tiles ();
		Assert.True (Program.Click ("Next level"));
		Assert.Equal ("1", Program.Label (game.ExtraLivesButton));
		// Expects the won game's 0.3 plus 100 for the level, and the one move left of three kept
		// as a spare.
		Assert.Equal (100.3, double.Parse (Program.Label (game.ScoreDisplay)), 3);
		Assert.Equal ("2", Program.Label (game.counter));
		Assert.Equal (12, Tiles ().Length);
		// The new board is built from new objects; the old tiles are no longer found in the scene.
		Assert.Empty (Tiles ().Intersect (old));
		// A 4 by 3 grid has 3·3 horizontal and 4·2 vertical neighbour pairs, 17 in all, and each
		// pair is listed by both of its tiles.
		Assert.Equal (2 * 17, Program.Tiles ().Sum (t => t.mL_Adj.Count));
		Assert.False (OnScreen (game.NextLevelButton));
		Assert.All (ColourButtons, b => Assert.True (OnScreen (b)));
	}

	[Fact]
	public void ResetStartsTheGameAgain () {
		Win ();
		Program.Click ("Next level");
		var old = Tiles ();
		Assert.True (Program.Click ("Reset"));
		Assert.Equal ("3", Program.Label (game.counter));
		Assert.Equal ("0", Program.Label (game.ScoreDisplay));
		Assert.Equal ("0", Program.Label (game.ExtraLivesButton));
		Assert.Equal (0, game.rounds);
		Assert.Equal (12, Tiles ().Length);
		Assert.Empty (Tiles ().Intersect (old));
	}

	[Fact]
	public void ExtraLivesTurnASpareMoveIntoAMove () {
		Program.Click ("Reset");
		// With no spare moves, the click leaves the counter at 3 and the spares at 0.
		Assert.True (Program.Click ("Extra lives"));
		Assert.Equal ("3", Program.Label (game.counter));
		Assert.Equal ("0", Program.Label (game.ExtraLivesButton));
		Win ();
		Program.Click ("Next level");
		// After a win, one spare move turns the counter from 2 back to 3.
		Program.Click ("Extra lives");
		Assert.Equal ("3", Program.Label (game.counter));
		Assert.Equal ("0", Program.Label (game.ExtraLivesButton));
	}

	[Fact]
	public void RunGameDropsAFiveByFiveGridOfColouredCubes () {
		var run = new GameObject ("RunGame");
		run.AddComponent<RunGame> ();
		Program.Frame ();
		// The stub finds objects in creation order, so the cubes are expected row by row from the
		// bottom, each row left to right.
		var cubes = GameObject.FindObjectsOfType<Rigidbody> ().Select (body => body.gameObject).ToArray ();
		Assert.Equal (
			from x in Enumerable.Range (0, 5) from y in Enumerable.Range (0, 5) select new Vector3 (y, x, 0),
			cubes.Select (cube => cube.transform.position));
		Assert.All (cubes, cube => Assert.Contains (cube.GetComponent<MeshRenderer> ().material.color, Program.colours));
		Assert.All (cubes, cube => Assert.NotNull (cube.GetComponent<tile> ()));
		// The cubes carry tile components, so they are destroyed here; otherwise Program.Tiles
		// would count them in the other tests' boards.
		foreach (var cube in cubes)
			GameObject.Destroy (cube);
		GameObject.Destroy (run);
	}
}
