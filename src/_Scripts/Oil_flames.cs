/*
 * Tracks whether an oil object is burning and passes fire on by message to the tagged objects it
 * touches. Its fire and smoke particles run only once it is lit. Water in its trigger calls
 * TurnOffFire, which stops and clears both particle systems.
 */
using UnityEngine;

public class Oil_flames : MonoBehaviour {

	public bool onFire;
	public ParticleSystem fireParticles;
	public ParticleSystem smokeParticles;
	
	public AudioClip lanternSound;
	public AudioClip burnSound;


	// Use this for initialization
	void Start () {
		if (!onFire){
			fireParticles.Stop();
			fireParticles.Clear();
			
			smokeParticles.Stop();
			smokeParticles.Clear();
		}
	}
	// Update is called once per frame
	void Update () {
	}
	void OnCollisionEnter (Collision collision){
		if (collision.gameObject.tag == "Burnable" || collision.gameObject.tag == "Player" || collision.gameObject.tag == "BurnableBarrel" ){
			if (onFire){
				collision.gameObject.SendMessage("SetOnFire");
			}
		}
		if (collision.gameObject.tag == "TNT" && onFire){
			collision.gameObject.SendMessage("StartCountDown");
		}
	}
	void OnTriggerStay(Collider other){
		// This runs every physics step for each overlapping collider. The onFire checks mean that
		// once the object is put out, it stops spreading fire.
		if (other.gameObject.tag == "Water" && onFire){
			TurnOffFire();
		}else if (other.gameObject.tag=="Oil" || other.gameObject.tag == "Burnable" || other.gameObject.tag == "Player" || other.gameObject.tag == "BurnableBarrel" ){
			if (onFire){
				other.gameObject.SendMessage("SetOnFire", gameObject);
			}
		}
	}
	void SetOnFire(){
        // This guard stops repeated SetOnFire messages, which arrive every trigger step, from
        // restarting the clip and particles.
        if (!onFire)
        {
            audio.clip = burnSound;
            audio.Play();

			onFire = true;
			smokeParticles.Play();
			fireParticles.Play();
        }
	}

	void TurnOffFire(){
		onFire = false;
		smokeParticles.Stop();
		smokeParticles.Clear();
		
		fireParticles.Stop();
		fireParticles.Clear();
	}

}
