/*
 * Sends Go to its parent when a player enters the trigger.
 */
using UnityEngine;

public class SummonBox : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider c){
		if(c.CompareTag( "Player")){
			transform.parent.SendMessage("Go");
		}
	}
}
