// The jobs of the game, played through the example's scene, frame and clicks. One game lives in the
// process (main keeps its lists static), so every game test begins with a click on Reset.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {

	// 4 tiles across (MAP_ROWS), 3 down (MAP_COLUMNS), 3 moves.
	static readonly main game = Program.Scene (4, 3, 3);

	static GameTests () {
		Program.Frame ();
	}

	static bool OnScreen (Button button) => button.gameObject.activeSelf;

	// Paints the board, one letter a tile as Program.Board prints it.
	static void Paint (string board) {
		var tiles = Program.Tiles ().ToArray ();
		for (int i = 0; i < tiles.Length; i++)
			tiles [i].ChangeColor (Program.colours ["BCWGRY".IndexOf (board [i])]);
	}

	static void Play (string button, string board, int moves, double score) {
		Assert.True (Program.Click (button));
		Assert.Equal (board, Program.Board ());
		Assert.Equal (moves.ToString (), Program.Label (game.counter));
		Assert.Equal (score, double.Parse (Program.Label (game.ScoreDisplay)), 3);
	}

	static Button[] ColourButtons => new[] { game.btn1, game.btn2, game.btn3, game.btn4, game.btn5, game.btn6 };

	[Fact]
	public void LevelStartBuildsALinkedBoardOfSixColours () {
		Program.Click ("Reset");
		var tiles = GameObject.FindObjectsOfType<tile> ().ToDictionary (t => t.gameObject.name);
		Assert.Equal (12, tiles.Count);
		for (int i = 0; i < 4; i++)
			for (int j = 0; j < 3; j++) {
				var t = tiles [$"tile({i},{j})"];
				Assert.Equal (new Vector3 ((i - 5f) * 1.1f, (4f - j) * 1.1f, 0), t.transform.position);
				Assert.Contains (t.GetComponent<MeshRenderer> ().material.color, Program.colours);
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
		Play ("Button (3)", "GGGR\nGGRR\nWGGY", 2, 0.3);
		Assert.Equal (Color.green, game.btn4.colors.normalColor);
		Assert.Equal (Color.green, game.btn4.colors.highlightedColor);
		Play ("Button (4)", "RRRR\nRRRR\nWRRY", 1, 1.0);
		Play ("Button (2)", "WWWW\nWWWW\nWWWY", 0, 2.0);
		Play ("Button (5)", "WWWW\nWWWW\nWWWY", -1, 2.0);
	}

	[Fact]
	public void RunGameDropsAFiveByFiveGridOfColouredCubes () {
		var run = new GameObject ("RunGame");
		run.AddComponent<RunGame> ();
		Program.Frame ();
		var cubes = GameObject.FindObjectsOfType<Rigidbody> ().Select (body => body.gameObject).ToArray ();
		Assert.Equal (
			from x in Enumerable.Range (0, 5) from y in Enumerable.Range (0, 5) select new Vector3 (y, x, 0),
			cubes.Select (cube => cube.transform.position));
		Assert.All (cubes, cube => Assert.Contains (cube.GetComponent<MeshRenderer> ().material.color, Program.colours));
		Assert.All (cubes, cube => Assert.NotNull (cube.GetComponent<tile> ()));
		foreach (var cube in cubes)
			GameObject.Destroy (cube);
		GameObject.Destroy (run);
	}
}
