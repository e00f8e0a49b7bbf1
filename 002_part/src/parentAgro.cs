/*
 * Sends AgroMe, with this object's parent, to anything entering the trigger.
 */
using UnityEngine;

public class parentAgro : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
	
	}

	void OnTriggerEnter(Collider c){
		c.SendMessage("AgroMe",transform.parent.gameObject);
	}
}
