using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pressure plate that drives every Valve-tagged object whose side A or side B material colour
/// matches this button's colour.
/// </summary>
public class ButtonScript : MonoBehaviour {
	//create an enum for colours
	public enum colourPallete{red, blue};
	
	public colourPallete thisColour = colourPallete.red;
	
	public GameObject[] valves;
	
	public List<GameObject> myValves;
	
	private int numberOfValvesAttached=0;
	
	private int objectTouching = 0;
	
	public float minWeight = 0.1f;
	
	public Mesh downState;
	public Mesh upState;
	
	public AudioClip soundDown;
	public AudioClip soundUp;
	// Use this for initialization
	void Start () {
		//find all valve gameobjects
		valves = GameObject.FindGameObjectsWithTag("Valve");
		//cycle through them
		for (int i = 0; i<valves.Length; i+=1){
			// Any Valve without a ValveScript is expected to carry an Oil_Valve_Script.
			if(valves[i].GetComponent<ValveScript>() != null){
			//if this valve has the same colour on side a to our script, add it to our valve list
				if(valves[i].GetComponent<ValveScript>().sideA.renderer.material.color==renderer.material.color){
					// The else-if adds a valve at most once even when both sides match, so
					// numberOfValvesAttached always equals myValves.Count.
					myValves.Add(valves[i]);
					numberOfValvesAttached++;
				}
				//otherwise, if it has the same colour on side b, add it to our valve list
				else if(valves[i].GetComponent<ValveScript>().sideB.renderer.material.color==renderer.material.color){
					myValves.Add(valves[i]);
					numberOfValvesAttached++;
				}
			}else{
				//if this valve has the same colour on side a to our script, add it to our valve list
				if(valves[i].GetComponent<Oil_Valve_Script>().sideA.renderer.material.color==renderer.material.color){
					myValves.Add(valves[i]);
					numberOfValvesAttached++;
				}
				//otherwise, if it has the same colour on side b, add it to our valve list
				else if(valves[i].GetComponent<Oil_Valve_Script>().sideB.renderer.material.color==renderer.material.color){
					myValves.Add(valves[i]);
					numberOfValvesAttached++;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other){
		// The collider must have a rigidbody. The same mass test on exit keeps enter and exit
		// counts balanced unless the mass changes while it is inside.
		if(other.rigidbody.mass>=minWeight)
			Depress();
	}
	
	void OnTriggerExit(Collider other){
		if(other.rigidbody.mass>=minWeight)
			Unpress();
	}
	
	void Depress(){
		objectTouching++;
		// Only the first object to arrive switches state; further objects just raise the count.
		if(objectTouching == 1){
			gameObject.GetComponent<MeshFilter>().mesh = upState;
			for(int i = 0; i<numberOfValvesAttached; i+=1){
				// The clip is restarted inside the loop, so sound plays only when at least one
				// valve is attached.
				audio.clip = soundDown;
				audio.Play();
				myValves[i].SendMessage("Activate", renderer.material);
			}
		}
	}
	
	void Unpress(){
		objectTouching--;
		// Releases only when the last qualifying object has left.
		if(objectTouching == 0){
			gameObject.GetComponent<MeshFilter>().mesh = downState;
			for(int i = 0; i<numberOfValvesAttached; i+=1){
				audio.clip = soundUp;
				audio.Play();
				myValves[i].SendMessage("Deactivate", renderer.material);
			}
		}
	}
}
