// The host's part, as the editor and the player would do it: the game's scene, the engine's frame,
// clicks on the buttons on screen, and the board printed after each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	public static readonly Color[] colours = { Color.blue, Color.cyan, Color.white, Color.green, Color.red, Color.yellow };
	static readonly Dictionary<string, (Button button, Action<GameObject> handler)> buttons = new Dictionary<string, (Button, Action<GameObject>)> ();
	static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour> ();

	// The scene as its file would hold it: main with its inspector fields, the tile prefab and the
	// buttons wired to main's handlers.
	public static main Scene (int rows, int columns, int moves) {
		var prefab = GameObject.CreatePrimitive (PrimitiveType.Cube);
		prefab.AddComponent<tile> ();
		prefab.SetActive (false);
		var game = new GameObject ("main").AddComponent<main> ();
		game.MAP_ROWS = rows;
		game.MAP_COLUMNS = columns;
		game.moves = moves;
		game.cubePrefab = prefab;
		game.btn1 = AddButton ("Button", game.BtnClicked);
		game.btn2 = AddButton ("Button (1)", game.BtnClicked);
		game.btn3 = AddButton ("Button (2)", game.BtnClicked);
		game.btn4 = AddButton ("Button (3)", game.BtnClicked);
		game.btn5 = AddButton ("Button (4)", game.BtnClicked);
		game.btn6 = AddButton ("Button (5)", game.BtnClicked);
		game.NextLevelButton = AddButton ("Next level", _ => game.NextLevelButtonFunc ());
		game.ExtraLivesButton = AddButton ("Extra lives", game.UseExtraLives);
		AddButton ("Reset", game.BtnResetClicked);
		game.counter = AddButton ("Moves", null);
		game.ScoreDisplay = AddButton ("Score", null);
		return game;
	}

	static Button AddButton (string name, Action<GameObject> handler) {
		var go = new GameObject (name);
		go.AddComponent<Text> ();
		var button = go.AddComponent<Button> ();
		if (handler != null)
			buttons [name] = (button, handler);
		return button;
	}

	// Start once on each behaviour that has not started (also on those that Starts made), then
	// Update on each.
	public static void Frame () {
		MonoBehaviour[] fresh;
		while ((fresh = GameObject.FindObjectsOfType<MonoBehaviour> ().Where (started.Add).ToArray ()).Length > 0)
			foreach (var behaviour in fresh)
				Call (behaviour, "Start");
		foreach (var behaviour in GameObject.FindObjectsOfType<MonoBehaviour> ())
			Call (behaviour, "Update");
	}

	static void Call (MonoBehaviour behaviour, string method) =>
		behaviour.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (behaviour, null);

	// A click reaches only a button on screen; a frame follows it.
	public static bool Click (string name) {
		if (!buttons.TryGetValue (name, out var entry) || !entry.button.gameObject.activeSelf) {
			Console.WriteLine ("No button \"" + name + "\" is on screen.");
			return false;
		}
		entry.handler (entry.button.gameObject);
		Frame ();
		return true;
	}

	// The tiles top row first, each row left to right.
	public static IEnumerable<tile> Tiles () =>
		GameObject.FindObjectsOfType<tile> ().OrderBy (t => -t.transform.position.y).ThenBy (t => t.transform.position.x);

	// One letter a tile (K for a colour outside the six), one line a row.
	public static string Board () =>
		string.Join ("\n", Tiles ().GroupBy (t => t.transform.position.y)
			.Select (row => string.Concat (row.Select (t => "KBCWGRY" [Array.IndexOf (colours, t.GetComponent<MeshRenderer> ().material.color) + 1]))));

	public static string Label (Button button) => button.GetComponent<Text> ().text;

	static void Show (main game) {
		Console.WriteLine (Board ());
		Console.WriteLine ("Moves: " + Label (game.counter) + "  Score: " + Label (game.ScoreDisplay) + "  Spare moves: " + Label (game.ExtraLivesButton));
		Console.WriteLine ("On screen: " + string.Join (", ", buttons.Where (b => b.Value.button.gameObject.activeSelf).Select (b => b.Key)));
	}

	static void Main (string[] args) {
		if (args.FirstOrDefault () == "rungame") {
			new GameObject ("RunGame").AddComponent<RunGame> ();
			Frame ();
			Console.WriteLine (Board ());
			return;
		}
		int Arg (int index, int fallback) => args.Length > index ? int.Parse (args [index]) : fallback;
		var game = Scene (Arg (0, 6), Arg (1, 6), Arg (2, 12));
		Frame ();
		Show (game);
		for (string line; (line = Console.ReadLine ()) != null;)
			if (Click (line))
				Show (game);
	}
}
