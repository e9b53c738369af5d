using UnityEngine;

public class RopeBit : MonoBehaviour {
	private GameObject attachedObject;
	private HingeJoint myJoint;
	// Use this for initialization
	void Start () {
		myJoint = gameObject.GetComponent<HingeJoint>();
		attachedObject = myJoint.connectedBody.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		// A destroyed object compares equal to null, so the joint goes once its connected body's
		// object is gone.
		if (attachedObject == null ){
			Destroy(myJoint);
		}
	}
}
