using UnityEngine;

public class FinalRockExplodedScript : MonoBehaviour {
	
	public Rigidbody[] chunks;
	public Vector3 explodePower;
	
	// Use this for initialization
	void Start () 
	{
		
		foreach(Rigidbody rb in chunks)
		{
			// Each axis gets its own random speed between -explodePower and +explodePower, so
			// every chunk flies off in a different direction.
			rb.velocity= new Vector3( Random.Range(-explodePower.x, explodePower.x), Random.Range(-explodePower.y, explodePower.y), Random.Range(-explodePower.z, explodePower.z));
			
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
