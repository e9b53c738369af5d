/*
 * Steps a rock through damage stages, one enabled renderer per stage. Each Explosion call hides
 * the current stage and shows the next.
 */
using UnityEngine;

public class FinalRockScript : MonoBehaviour {
	
	public Renderer[] rockStates;
	int currentRockState=0;
	public GameObject explodedRock;
	public GameObject canarySwarm;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void Explosion(Vector3 pos)
	{
		rockStates[currentRockState].enabled=false;
		
		currentRockState++;
		// After the last stage, the swarm is sent to the blast point and the rock is swapped for
		// its exploded version.
		if (currentRockState<rockStates.Length){
			rockStates[currentRockState].enabled=true;	
		}
		else {
			canarySwarm.SendMessage("GoHereCanaries",pos);
			Instantiate(explodedRock, transform.position, transform.rotation);
			Destroy(gameObject);
		}
	}
}
