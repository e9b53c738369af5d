/*
 * Drips water on a repeating schedule. Each leakTimes entry is a time since the cycle started.
 * Once all entries have fired, it waits until leakCycleLength and restarts.
 */
using UnityEngine;

public class Water_Leak_Script : MonoBehaviour {
	
	public float[] leakTimes;
	private float leakClock;
	private int nextLeak;
	
	public float leakCycleLength;
	
	public GameObject waterDrop;
	

	// Use this for initialization
	void Start () {
		nextLeak = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (nextLeak >= leakTimes.Length)
		{
			if (leakClock >= leakCycleLength)
			{
				nextLeak = 0;
				leakClock = 0;	
			}
			
		}
		else
		{
			// At most one drip fires per frame. With times {0.5, 1} and a cycle of 3, drops fall
			// at 0.5 and 1 and the cycle restarts at 3.
			if (leakClock >= leakTimes[nextLeak])
			{
				nextLeak++;
				Drip();
			}
		}
		
		leakClock += Time.deltaTime;
	}
	
	void Drip()
	{
		Instantiate(waterDrop, transform.position, Quaternion.identity);
	}
}
