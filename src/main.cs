using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
public class main : MonoBehaviour {

	public bool debug = true;
	public int moves;
	int moves_savedForRestart;
	float playerScore;
	int sparemoves;
	public int MAP_ROWS;
	public int MAP_COLUMNS;
	bool gameRunning=true;
	public GameObject cubePrefab;
	bool bFirstRun=true;

	static string tiles_Path = "Assets/Resources/";
	static List<GameObject> mL_Tiles = new List<GameObject> ();
	static List<GameObject> mL_Map = new List<GameObject> ();

	static List<GameObject> mL_Selected = new List<GameObject> ();
	public Button counter;
	public Button ScoreDisplay;
	public Button NextLevelButton;
	public Button ExtraLivesButton;
	public Button btn1;
	public Button btn2;
	public Button btn3;
	public Button btn4;
	public Button btn5;
	public Button btn6;
	public int rounds;
	// Use this for initialization


	void Start () {
		//loading all tile blocks
		moves_savedForRestart = moves;
		// Links are found by raycasts between tile colliders, so the map must be fully built
		// before BuildLinks runs.
		BuildMap ();
		BuildLinks ();

		bFirstRun = true;
		// The top-left tile is always the seed of the flooded region; every later flood grows from
		// mL_Selected.
		mL_Selected.Add (mL_Map [0]);

		//turn off ""next level button"
		if (NextLevelButton) {
			NextLevelButton.gameObject.SetActive (false);
		}

		//turn on buttons to use
		btn1.gameObject.SetActive (true);
		btn2.gameObject.SetActive (true);
		btn3.gameObject.SetActive (true);
		btn4.gameObject.SetActive (true);
		btn5.gameObject.SetActive (true);
		btn6.gameObject.SetActive (true);
	}

	/// <summary>
	/// On the first move the seed's same-coloured neighbours join the region before any
	/// recolouring, so the region starts as its whole connected patch.
	/// </summary>
	void FirstCheckOnAdj(GameObject _tile)
	{
		var clickedTile_Color =_tile.GetComponent<MeshRenderer>().material.color;
		_tile.GetComponent<tile> ().visited = true;
		var adj=_tile.GetComponent<tile>().mL_Adj;
		foreach (GameObject adjTile in adj) {
			
			var color = adjTile.GetComponent<MeshRenderer> ().material.color;
			var visit = adjTile.GetComponent<tile> ().visited;
			if (color == clickedTile_Color && !visit) {
				adjTile.GetComponent<tile> ().visited = true;
				mL_Selected.Add(adjTile);
				TraverseRecursively (adjTile, clickedTile_Color);
			}
		}
		//unvisite those that were visited
		foreach (var item in mL_Selected) {
			item.GetComponent<tile> ().visited=false;
		}
	}

	/// <summary>
	/// The colour comes from the button's GameObject name, so renaming a button leaves the colour
	/// black and floods with black.
	/// </summary>
	public void BtnClicked(GameObject _ref)
	{
		//runs when game start
		if (bFirstRun) {
			// This must run before the recolouring below, otherwise the seed's own patch would not
			// be part of the region being recoloured.
			FirstCheckOnAdj (mL_Map [0]);
		}
		bFirstRun = false;
	
		Color color=Color.black;
		moves--;
		switch (_ref.name) {
		case "Button":
			color = Color.blue;
			break;
		case "Button (1)":
			color = Color.cyan;
			break;
		case "Button (2)":
			color = Color.white;
			break;
		case "Button (3)":
			color = Color.green;
			break;
		case "Button (4)":
			color = Color.red;
			break;
		case "Button (5)":
			color = Color.yellow;
			break;
		}

		//Setting button colors
		if (_ref.GetComponent<Button> () != null) {
			var colorBlock = _ref.GetComponent<Button> ().colors;
			colorBlock.normalColor = color;
			colorBlock.highlightedColor = color;
			_ref.GetComponent<Button> ().colors = colorBlock;
		}


		// The count is taken before the loop, so tiles added during the loop are not recoloured in
		// this click but do belong to the region next time.
		int max = mL_Selected.Count;
		//mark the region visited so that it is not added again
		foreach (var item in mL_Selected) {
			item.GetComponent<tile>().visited=true;
		}
		if (moves >= 0) {
			//runs untill all are selected
			for (int i = 0; i < max; i++) {
				var item = mL_Selected [i];
				item.GetComponent<tile> ().ChangeColor (color);
				// Score rises by 0.1 per recoloured tile per click, so a region of 10 tiles adds
				// 1.0.
				CalculateScore ();
				//look at adjecendt cubes
				foreach (var adjTile in item.GetComponent<tile>().mL_Adj) {
					//if a adj cube has the same color as clicked button then add it to the mL_selected list
					if (adjTile.GetComponent<MeshRenderer> ().material.color == color && !adjTile.GetComponent<tile> ().visited) {
						// Marking before recursing stops two tiles from adding each other forever;
						// the flags are cleared after the loop so the next click starts fresh.
						adjTile.GetComponent<tile> ().visited = true;
						mL_Selected.Add (adjTile);
						//look at adj for each node.
						TraverseRecursively (adjTile, color);	
					}
				}

			}
		}
		//unvisit those that were visited on the mL_Selected list
		foreach (var item in mL_Selected) {
			item.GetComponent<tile>().visited=false;
		}

	}

	void CalculateScore()
	{
		playerScore+=0.1f;

	}
	/// <summary>
	/// Depth-first search that appends every reachable tile of the given colour; recursion depth
	/// can reach the tile count on large grids.
	/// </summary>
	void TraverseRecursively(GameObject _tile, Color buttonColor)
	{
		foreach (GameObject adjTile in _tile.GetComponent<tile>().mL_Adj) {

			var color = adjTile.GetComponent<MeshRenderer> ().material.color;
			var visit = adjTile.GetComponent<tile> ().visited;

			//for adj tile of current tile if they are same color as clickedcolor then add to the list
			if (color == buttonColor && !visit) {
				adjTile.GetComponent<tile> ().visited = true;
				mL_Selected.Add(adjTile);
				TraverseRecursively (adjTile, buttonColor);
			}
		}
	}

	public void NextLevelButtonFunc(){
		//reset current state
		gameRunning = true;
		rounds++;
		// Leftover moves carry over as spare moves before moves is reset below.
		sparemoves+=moves;
		Debug.Log("Round "+rounds+" Spare moves :"+sparemoves);
		// Each leftover move adds 100 to the score: 3 leftover moves add 300.
		playerScore+=moves*100;
		// Each round starts with one move fewer than the first; after 4 rounds a level with 20
		// moves starting gives 16.
		moves = moves_savedForRestart-rounds;
		ScoreDisplay.GetComponentInChildren<Text>().text=playerScore.ToString();
		foreach (var item in mL_Map) {
			// Destroy waits for the end of the frame; hidden, the old tile is not linked by the new ones.
			item.SetActive (false);
			Destroy (item);
		}

		mL_Map.Clear();
		mL_Selected.Clear ();
		//reset map
		BuildMap ();
		BuildLinks ();
		bFirstRun = true;
		mL_Selected.Add (mL_Map [0]);
		//turn off ""next level button"
		if (NextLevelButton) {
			NextLevelButton.gameObject.SetActive (false);
		}

		btn1.gameObject.SetActive (true);
		btn2.gameObject.SetActive (true);
		btn3.gameObject.SetActive (true);
		btn4.gameObject.SetActive (true);
		btn5.gameObject.SetActive (true);
		btn6.gameObject.SetActive (true);
	}

	public void BtnResetClicked(GameObject _ref)
	{
		gameRunning = true;
		moves = moves_savedForRestart;
		rounds = 0;
		sparemoves = 0;
		playerScore = 0;
		foreach (var item in mL_Map) {
			item.SetActive (false);
			Destroy (item);
		}

		mL_Map.Clear ();
		mL_Selected.Clear ();
		// Start saves moves again, so moves is restored before this call to keep the starting
		// count.
		Start ();
	}


	//button for changing extra lives into moves
	public void UseExtraLives(GameObject _obj)
	{
		if (sparemoves > 0) {
			sparemoves--;
			moves++;
			if(debug)Debug.Log ("move added");
		}
	}

	// Update is called once per frame
	void Update () {
		//display on the screens 
		if(counter)
			counter.GetComponentInChildren<Text>().text= moves.ToString();
		if(ScoreDisplay)
			ScoreDisplay.GetComponentInChildren<Text>().text= playerScore.ToString();
		if(ExtraLivesButton)
			ExtraLivesButton.GetComponentInChildren<Text>().text=sparemoves.ToString();






		//logic for checking win
		int MeshNum = MAP_ROWS * MAP_COLUMNS;
		var color = Color.black;
		// The region's colour is taken from its first entry, the seed, and compared against every
		// map tile.
		if (mL_Selected.Count > 0) {
			color = mL_Selected [0].GetComponent<MeshRenderer> ().material.color;
		}

		int sameColor = 0;

		foreach (var item in mL_Map) {
			if (item.GetComponent<MeshRenderer> ().material.color == color) {
				sameColor = sameColor + 1 ;
			}
		}







		if (gameRunning) {
			//turn off ""next level button"
			if (NextLevelButton) {
				NextLevelButton.gameObject.SetActive (false);
			}

			btn1.gameObject.SetActive (true);
			btn2.gameObject.SetActive (true);
			btn3.gameObject.SetActive (true);
			btn4.gameObject.SetActive (true);
			btn5.gameObject.SetActive (true);
			btn6.gameObject.SetActive (true);
		}

		// bFirstRun stops a win on a map whose random colours happen to be all the same before any
		// move.
		if (sameColor == MeshNum && gameRunning == true && !bFirstRun)
		{
			if(debug)Debug.Log ("YOU WIN");
			gameRunning = false;

			//display Next level button as yes
			if (NextLevelButton) {
				NextLevelButton.gameObject.SetActive (true);
				btn1.gameObject.SetActive (false);
				btn2.gameObject.SetActive (false);
				btn3.gameObject.SetActive (false);
				btn4.gameObject.SetActive (false);
				btn5.gameObject.SetActive (false);
				btn6.gameObject.SetActive (false);
			}
		}

		// Losing is checked after winning, so a winning move that uses the last move still wins.
		if (moves <= 0 && gameRunning== true)
		{
			Debug.Log ("YOU LOSE");
			gameRunning = false;
		}
	}


	//======================== builds map =======================
	void BuildMap()
	{
		//load all tiles
		LoadGOListAtPath (tiles_Path, mL_Tiles, ".prefab");
		// Tiles are laid out 1.1 units apart, each column going down from y=4 and each row
		// stepping right from x=-5.
		float Y_point=5;
		float X_point=-5;
		float CubeSpace=1.1f;
		float y = Y_point;
		//loop to set positions
		for (int i = 0; i < MAP_ROWS; i++) {
			for (int y_i = 0; y_i < MAP_COLUMNS; y_i++) {
				var cube = GameObject.Instantiate (cubePrefab);
				y--;
				cube.transform.position = new Vector3( (i+X_point) * CubeSpace,y* CubeSpace,0);
				cube.name = "tile("+i+","+y_i+")";
				mL_Map.Add (cube);
			}
			y = Y_point;
		}
	}

	void BuildLinks()
	{
		for (int i = 0; i < mL_Map.Count; i++) {
			mL_Map [i].GetComponent<tile> ().FindAdjecent ();
			for (int adj_i = 0; adj_i < mL_Map [i].GetComponent<tile> ().mL_Adj.Count; adj_i++) {
			}
		}
	}
	//================ util ================
	//puts all files in the list
	public static void LoadGOListAtPath(string _path, List<GameObject> _list, string _ext)
	{
		var directory = new DirectoryInfo(_path);
		if (!directory.Exists)
			return;
		var myFile = directory.GetFiles("*.*");
		foreach (var file in myFile)
		{
			if (file.Extension == _ext)
			{
				var tile_name = file.Name;
				var tile_type = file.Extension;
			}

		}
	}
}
