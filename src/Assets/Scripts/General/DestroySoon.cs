using UnityEngine;

public class DestroySoon : MonoBehaviour {
	public float destroyTime;
	// Use this for initialization
	void Start () {
		// destroyTime is in seconds and removes the whole GameObject.
		Invoke("DeleteIt", destroyTime);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void DeleteIt(){
		Destroy(gameObject);
	}
}
