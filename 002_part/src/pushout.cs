/*
 * Pushes what stays inside toward negative z: players through AddInertia with random sideways
 * jitter, rigidbodies through an impulse.
 */
using UnityEngine;

public class pushout : MonoBehaviour {
	
	void Start () {
		
	}

	void OnTriggerStay(Collider c){
		if (c.CompareTag ("Player")) {
			c.gameObject.SendMessage("AddInertia",new Vector3(Random.Range(-5f,5f),0,-30));
		}else if(c.rigidbody!=null){
			c.rigidbody.AddForce(0,0,-2,ForceMode.Impulse);
		}
	}
}
