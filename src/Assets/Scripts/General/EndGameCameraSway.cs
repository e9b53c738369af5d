using UnityEngine;

public class EndGameCameraSway : MonoBehaviour {
	private float currentAngle;
	public float speed;
	public float radius;
	private Vector3 tempPos;
	// Use this for initialization
	void Start () {
		// MusicOn defaults to 1, so music plays unless explicitly set to 0.
		if(PlayerPrefs.GetInt("MusicOn",1)==0){
			audio.mute = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		currentAngle+=speed*Time.deltaTime;
		tempPos = transform.position;
		// Circles the world origin in x/y with the given radius while z is kept. speed is in
		// radians per second, e.g. 0.5 makes a lap in about 12.6 s.
		tempPos.x= Mathf.Cos(currentAngle)*radius;
		tempPos.y = Mathf.Sin(currentAngle)*radius;
		transform.position = tempPos;
	}
}
