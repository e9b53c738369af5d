/*
 * At start, scatters a random number of rocks around this object. Each rock is a copy of blankTile
 * placed within maxDistanceAwayFromCentre on x and y and offset on z. It then gets a random mesh
 * from possibleRocks and a random roll about the z axis.
 */
using UnityEngine;

public class WallRockRandomiser : MonoBehaviour {
    public float zAwayFromWallToPlace;
    private GameObject[] walls;
	public int minNumberPerWall;
	public int maxNumberPerWall;
	private int numberOnCurrentWall;
	public Mesh[] possibleRocks;
	private Vector3 currentWallsRocksPos;
	public Vector2 maxDistanceAwayFromCentre;
	public GameObject blankTile;
	private GameObject tempBlank;
	public float rotationRandomAmount;

	// Use this for initialization
	void Start () {
	
		
			// The integer Random.Range excludes its max, so min 2 and max 5 give 2, 3 or 4 rocks.
			numberOnCurrentWall = Random.Range(minNumberPerWall, maxNumberPerWall);
			
			for (int j = 0; j < numberOnCurrentWall; j++)
			{
				currentWallsRocksPos.x = Random.Range(transform.position.x - maxDistanceAwayFromCentre.x, transform.position.x + maxDistanceAwayFromCentre.x);
				currentWallsRocksPos.y = Random.Range (transform.position.y - maxDistanceAwayFromCentre.y, transform.position.y + maxDistanceAwayFromCentre.y);
				currentWallsRocksPos.z = transform.position.z + zAwayFromWallToPlace; 
				
				tempBlank = Instantiate (blankTile, currentWallsRocksPos, Quaternion.identity) as GameObject;
				
				// The index runs 0..Length-1, so possibleRocks must not be empty.
				tempBlank.GetComponent<MeshFilter>().mesh = possibleRocks[Mathf.FloorToInt(Random.Range (0, possibleRocks.Length))];
				
				
				// The roll is in degrees, within ±rotationRandomAmount.
				tempBlank.transform.Rotate(Vector3.forward * Random.Range(-rotationRandomAmount, rotationRandomAmount));
			}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
