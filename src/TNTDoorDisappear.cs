using UnityEngine;

public class TNTDoorDisappear : MonoBehaviour {

	public GameObject explosionParticles;
	public GameObject boulder;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Private, so it is reached only by a message such as SendMessage.
	/// </summary>
	private void Explode()
	{
		Instantiate (explosionParticles, transform.position, transform.rotation);
		Destroy (gameObject);
	}
}
