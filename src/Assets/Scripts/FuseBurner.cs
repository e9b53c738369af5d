using UnityEngine;

public class FuseBurner : MonoBehaviour {
	
	private Vector2 textOffset=new Vector2(0,1);
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void Burn()
	{
		// Moves the offset down by 6/36 = 1/6 of the texture per second, as long as Burn is called
		// every frame.
		textOffset.y -= 6*(1/36f)*Time.deltaTime;
		renderer.material.mainTextureOffset = textOffset;
		
	}
}
