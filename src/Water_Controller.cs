/*
 * Spawns a chain of water objects, one every timeBetweenSpawns seconds, until moleculeAmount
 * exist. Each one is slightly larger than the last, and its SpringJoint links to the previous
 * body. After the last spawn the state becomes flowing, and Update then does nothing.
 */
using UnityEngine;

public class Water_Controller : MonoBehaviour {
	
	public int moleculeAmount;
	public GameObject waterPrefab;
	private GameObject[] individualWaterMolecule;
	public float timeBetweenSpawns;
	
	private float timeTillNextSpawn;
	
	enum flowState {spawning, flowing};
	private flowState currentState;
	
	private int waterIDNumber;
	
	private SpringJoint tempJoint;
	
	public float sizeDifferenceFromFrontToBack;

	// Use this for initialization
	void Start () {
		waterIDNumber = 0;
		currentState = flowState.spawning;
		individualWaterMolecule = new GameObject[moleculeAmount];
		// The clock starts full, so the first object spawns on the first frame.
		timeTillNextSpawn = timeBetweenSpawns;
	}
	
	// Update is called once per frame
	void Update () {
		if (currentState == flowState.spawning)
		{
			timeTillNextSpawn += Time.deltaTime;
			
			if (timeTillNextSpawn >= timeBetweenSpawns)
			{
				timeTillNextSpawn = 0;
							
				individualWaterMolecule[waterIDNumber] = Instantiate (waterPrefab, transform.position, transform.rotation) as GameObject;
				// Scale is 1 + index*diff, so index 3 with a diff of 0.1 gives 1.3 on every axis.
				individualWaterMolecule[waterIDNumber].transform.localScale = new Vector3(
				1 + (waterIDNumber *sizeDifferenceFromFrontToBack), 1 + (waterIDNumber *sizeDifferenceFromFrontToBack),1 + (waterIDNumber *sizeDifferenceFromFrontToBack));
				
				// Spawning stops after index moleculeAmount-1, so the array is never overrun.
				if (waterIDNumber == (moleculeAmount - 1))
				{
					currentState = flowState.flowing;
				}
				
				// The first object has no predecessor. Later ones need a SpringJoint on the
				// prefab.
				if (waterIDNumber > 0)
				{
					
					tempJoint = individualWaterMolecule[waterIDNumber].GetComponent<SpringJoint>();
					tempJoint.connectedBody = individualWaterMolecule[waterIDNumber -1].rigidbody;
				}
				
				waterIDNumber++;
				print (waterIDNumber);
			}
		}
	}
}
