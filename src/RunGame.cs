/*
 * Spawns a five-by-five grid of cubes at start, each with a Rigidbody and a tile component.
 */
using UnityEngine;
using UnityEngine.UI;

public class RunGame : MonoBehaviour {
	
	// Use this for initialization
	void  Awake (){
	}

	void Start () {
	
		for (var x = 0; x < 5; x++) {
			for(var y=0;y<5;y++){
				var cube=GameObject.CreatePrimitive(PrimitiveType.Cube);
				cube.AddComponent<Rigidbody>();
				cube.AddComponent<tile>();
				// The inner index sets x and the outer sets height, so x=2, y=3 puts the cube at
				// (3, 2, 0).
				cube.transform.position = new Vector3 (y, x, 0);
			}
		}
	}

	 void Update () {
		
	}
}
