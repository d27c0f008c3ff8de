using UnityEngine;
using System.Collections.Generic;

public class tile : MonoBehaviour {

	public Texture2D[] textures;
	/// <summary>
	/// With a spacing of 1.1 between centres and cubes of half-width 0.5, a ray of 0.7 reaches only
	/// the touching neighbour's face.
	/// </summary>
	float raycastDist=0.7f;
	public bool visited;
	public List<GameObject> mL_Adj = new List<GameObject>();
	Material newMaterial;
	// Use this for initialization
	void Start () {
		// Random.Range with ints excludes the upper bound, so 0..5 picks one of six colours and
		// the default is never hit.
		var random_select=Random.Range(0,6);
		Color color;
		switch (random_select) {
			case 0:
				color= Color.blue;
				break;
			case 1:
				color= Color.cyan;
				break;
			case 2:
				color= Color.white;
				break;
			case 3:
				color= Color.green;
				break;
			case 4:
				color= Color.red;
				break;
			case 5:
				color= Color.yellow;
				break;
			default:
				color= Color.black;
				break;
		}

		// Each tile gets its own material so changing one tile's colour leaves the others as they
		// are.
		newMaterial = new Material (Shader.Find("Diffuse"));
		newMaterial.color = color;
		GetComponent<MeshRenderer> ().material = newMaterial;
	}

	// Update is called once per frame
	void Update () {

	}

	// The material was made for this tile alone, so it goes with the tile.
	void OnDestroy () {
		Destroy (newMaterial);
	}

	public void ChangeColor(Color _color)
	{
		GetComponent<MeshRenderer> ().material.color = _color;
	}

	//Find close objects, as in objects in adjecent grids and add them to List mL_Adj
	public void FindAdjecent()
	{
		mL_Adj.Clear ();
		RaycastHit hit;
		var up=		Physics.Raycast (transform.position, Vector3.up, out hit, raycastDist);
		if(up && hit.transform.gameObject)
		{
			{mL_Adj.Add (hit.transform.gameObject);}
		}
		var down=		Physics.Raycast (transform.position, -Vector3.up, out hit, raycastDist);
		if(down && hit.transform.gameObject)
		{
			{mL_Adj.Add (hit.transform.gameObject);}
		}
		var right=		Physics.Raycast (transform.position, -Vector3.left, out hit, raycastDist);
		if(right && hit.transform.gameObject)
		{
			{mL_Adj.Add (hit.transform.gameObject);}
		}
		var left=		Physics.Raycast (transform.position, Vector3.left, out hit, raycastDist);
		if(left && hit.transform.gameObject)
		{
			{mL_Adj.Add (hit.transform.gameObject);}
		}

	}
}
