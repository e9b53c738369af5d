using UnityEngine;

public class Spike_Script : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Anything tagged Player that touches a spike gets TimeToDie sent to it.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Player")
		{
			collision.gameObject.SendMessage("TimeToDie");
		}
	}
}
