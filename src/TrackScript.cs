using UnityEngine;

public class TrackScript : MonoBehaviour {
	
	public float speed;
	private Vector3 tempPos;
	public Transform end;
	public Transform start;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		tempPos = transform.position;
		tempPos.x += speed * Time.deltaTime;
		
		// At or past end's x, the track is pushed back one unit.
		if (tempPos.x <= end.position.x){
			tempPos.x += 1;
		}
		
		transform.position = tempPos;
	}
}
