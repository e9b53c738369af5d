using UnityEngine;

/// <summary>
/// Camera pan waypoint, collected by Camera_Class through the CameraMark tag and ordered by order.
/// </summary>
public class Camera_Mark_Script : MonoBehaviour {
	public GameObject focusPoint;
	public float timeToGetHere;
	public float timeToStayHere;
	public int order;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag=="MainCamera"){
			other.SendMessage("NextPanTarget");
			// Destroyed so each mark advances the pan only once.
			Destroy(gameObject);
		}
	}
}
