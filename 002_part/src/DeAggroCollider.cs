/*
 * Sends DeAgro to every BadGuy-tagged object colliding with this one, and skips objects that have
 * no receiver for it.
 */
using UnityEngine;

public class DeAggroCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter(Collision c){
		if(c.collider.CompareTag("BadGuy")){
			c.gameObject.SendMessage("DeAgro", SendMessageOptions.DontRequireReceiver);
		}
	}
}
