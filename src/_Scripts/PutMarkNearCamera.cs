using UnityEngine;

public class PutMarkNearCamera : MonoBehaviour {
	private GameObject theCamera;
	public Vector3 posFromCam;
	// Use this for initialization
	void Start () {
		theCamera = GameObject.FindGameObjectWithTag("MainCamera");
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void GoToCam(){
		// Needs Start to have run. The offset is in world axes, so camera rotation is ignored.
		transform.position= theCamera.transform.position + posFromCam;
	}
}
