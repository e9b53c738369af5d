using UnityEngine;

public class Exit_Script : MonoBehaviour {
	GameObject FSM;
	// Use this for initialization
	void Start () {
		FSM = GameObject.Find("THE_FSM");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other){
		 if(other.gameObject.tag == "Player"){
			// Sent every time a Player-tagged object enters. "THE_FSM" is looked up once in Start.
			FSM.SendMessage("LevelWon");
		}
	}
}
