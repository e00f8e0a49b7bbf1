/*
 * Switches a fire's particles and light together, and plays the sound only when turning on.
 */
using UnityEngine;

public class Fireswitch : MonoBehaviour {

	public bool starton;
	public Light L;
	public ParticleEmitter P;
	
	void Start () {
		P.emit = starton;
		L.gameObject.SetActive(starton);
		
	}
	
	void Update () {
	
	}
	
	public void Flick(bool o){
		// Asking for the current state does nothing, so the sound doesn't replay.
		if(P.emit != o){
			P.emit = o;
			L.gameObject.SetActive(o);
			if(o){
			audio.Play();
			}
		}
	}
}
