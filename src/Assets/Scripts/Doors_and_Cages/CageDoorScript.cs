/*
 * Swings a door open around its local Y axis, animated after OpenUp or in one step after
 * AlreadyOpen, then removes this component.
 */
using UnityEngine;

public class CageDoorScript : MonoBehaviour {
	private bool opening = false;
	private bool alreadyOpen = false;
	private float rotationAmount = 0f;
	
	public float rotationSpeed = 0f;
	public float maxOpen = 0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(alreadyOpen){
			transform.Rotate(0f, maxOpen, 0f);
			Destroy(this);
		}
		else if(opening){
			rotationAmount+=rotationSpeed*Time.deltaTime;
			// Resetting the rotation first makes rotationAmount an absolute angle rather than a
			// step added each frame.
			transform.localRotation=Quaternion.identity;
			transform.Rotate(0f, rotationAmount, 0f);
			if(rotationAmount>=maxOpen)
				Destroy(this);
		}
	}
	
	public void OpenUp(){
		opening = true;
	}
	
	public void AlreadyOpen(){
		alreadyOpen = true;
	}
}
