/*
 * Ties a bridge piece to a water tile and relays that tile's state each frame. It sends IsWet
 * while the tile is on and IsDry while it is off, to the chunk stored by LearnBoss. Its particle
 * system can also be started or stopped.
 */
using UnityEngine;

public class WoodenBirdgeScript : MonoBehaviour {

	private GameObject[] otherBridgeParts;
	private bool underValve;
	private GameObject masterChunk;
	private Water_tile_script waterTile;
	public ParticleSystem ps;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update (){
		// Nothing is sent until a water tile has been found in OnTriggerEnter.
		if(underValve){
			if(waterTile.isItOn){
				masterChunk.SendMessage ("IsWet");
			}else{
				masterChunk.SendMessage ("IsDry");
			}
		}

	}

	private void LearnBoss(GameObject g){
		masterChunk = g;
	}

	private void TurnWaterParticlesOn(){
		if(!ps.isPlaying){
			ps.Play();
		}

	}

	private void TurnWaterParticlesOff(){
		if(ps.isPlaying){
			ps.Stop();
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Water"){
			// Only the first Water-tagged trigger that carries a Water_tile_script is kept, and
			// later ones are ignored.
			if(underValve ==false){
				if(other.GetComponent<Water_tile_script>() != null){
					underValve = true;
					waterTile = other.GetComponent<Water_tile_script>();
				}
			}
		}
		
	}
}
