/*
 * Makes a canary wave at random intervals: each interval is drawn between the min and max wave
 * times, and the Wave animator flag is raised for one frame when it ends.
 */
using UnityEngine;

public class LevelSelectCanaryScript : MonoBehaviour {
	public float maxTimeBetweenWave;
	public float minTimeBetweenWave;

	float waveClock;
	public float waveTime;

	public Animator animator;

	// Use this for initialization
	void Start () {
		waveTime = Random.Range(0, maxTimeBetweenWave);
	}
	
	// Update is called once per frame
	void Update () {
		// waveClock is zero only on the first frame and on the frame after a wave fires, so Wave
		// stays true for exactly one frame.
		if(waveClock == 0)
			animator.SetBool("Wave", false);

		waveClock += Time.deltaTime;
		if(waveClock >= waveTime)
		{
			waveTime = Random.Range(minTimeBetweenWave, maxTimeBetweenWave);
			waveClock = 0;
			animator.SetBool("Wave", true);
		}
	}
}
