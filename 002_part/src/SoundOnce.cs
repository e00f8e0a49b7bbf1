/*
 * Plays its audio once on start if Kami.Inst.intheroom accepts this object.
 */
using UnityEngine;

public class SoundOnce : MonoBehaviour {
	private bool sounded = false;
	// Use this for initialization
	void Start () {
		if(!sounded && Kami.Inst.intheroom(gameObject)){
			audio.Play();
		}
		sounded = true;
	}

}
