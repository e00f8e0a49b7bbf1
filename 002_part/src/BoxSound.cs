/*
 * Plays its sound on collisions with an impact above 2, but only once 15 seconds have passed since
 * start.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))]
public class BoxSound : MonoBehaviour {
	private bool ok;
	
	IEnumerator Start(){
		yield return new WaitForSeconds(15);
		ok = true;
	}
	
	void OnCollisionEnter(Collision c){
		if(c.impactForceSum.magnitude>2 && ok)
		{
			audio.Play();
		}
	}
}
