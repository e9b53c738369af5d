using UnityEngine;

public class Metal_Barrel_Script : MonoBehaviour {
	
	public Mesh oilyBarrel;
	
	// Use this for initialization
	void Start () {
	
	}

	
	// Update is called once per frame
	void Update () {
		
	}
	

	/// <summary>
	/// Swaps the rendered mesh to oilyBarrel. This fails if the object has no MeshFilter.
	/// </summary>
	private void OilUp () {
		gameObject.GetComponent<MeshFilter>().mesh = oilyBarrel;
	}
}
