using UnityEngine;

/// <summary>
/// Start and Update are both empty, so this component carries no behaviour of its own.
/// </summary>
public class Main_Camera_Marker : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		
	}
}
