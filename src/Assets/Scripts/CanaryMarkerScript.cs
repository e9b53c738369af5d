using UnityEngine;

public class CanaryMarkerScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other)
	{
		// Each marker is one-shot. It advances the canary, then removes itself.
		if(other.tag == "Canary")
		{
			other.SendMessage("NextTarget");
			Destroy(this.gameObject);
		}
	}
}
