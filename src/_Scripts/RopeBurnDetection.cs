using UnityEngine;

public class RopeBurnDetection : MonoBehaviour {
	public GameObject pulley;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "Burnable" || other.gameObject.tag == "Player" || other.gameObject.tag == "BurnableBarrel" ){
			// Every object with these tags must carry Burnable_Object_Script.
			if (other.GetComponent<Burnable_Object_Script>().onFire){
				pulley.SendMessage("Burn", other.transform.position.y);
				// The trigger collider is removed so Burn is sent only once.
				Destroy(collider);
			}
		}
	}
}
