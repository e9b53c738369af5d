/*
 * At start, gives every object tagged wallLeft or wallRight a random mesh from the matching list,
 * then retags it Ground.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileRandomiser : MonoBehaviour {
	
	private string tempLoadingString;
	private Mesh tempLoadingMesh;
	
	private GameObject[] blockHolder;
	public List<Mesh> wallLeft;
	public List<Mesh> wallRight;
	
	
	// Use this for initialization
	void Start () 
	{
		ConnectPlatforms("wallLeft", wallLeft);
		ConnectPlatforms("wallRight", wallRight);
				
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void ConnectPlatforms(string s, List<Mesh> meshList)
	{
		blockHolder = GameObject.FindGameObjectsWithTag(s);
		
		for (int i = 0; i < blockHolder.Length; i++)
		{
			// The integer Random.Range excludes its max, so the index runs 0..Count-1. The list
			// needs at least one mesh.
			blockHolder[i].GetComponent<MeshFilter>().mesh = meshList[Mathf.FloorToInt(Random.Range (0, meshList.Count))];
			
			// After retagging, a later search by the old tag no longer finds these objects.
			blockHolder[i].tag = "Ground";
		}
	}
}
