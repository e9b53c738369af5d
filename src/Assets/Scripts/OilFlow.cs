using UnityEngine;

public class OilFlow : MonoBehaviour
{
	public float flowSpeed;
	private float textureOffset;
	public Renderer oil;

	// Use this for initialization
	void Start ()
	{
		textureOffset = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Moving the offset by flowSpeed times deltaTime scrolls the texture at a
		// frame-rate-independent rate.
		textureOffset -= flowSpeed * Time.deltaTime;
		oil.material.SetTextureOffset("_MainTex", new Vector2(0f, textureOffset));
	}
}
