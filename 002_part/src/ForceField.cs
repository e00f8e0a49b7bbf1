/*
 * Holds non-trigger objects tagged Stuff, Thing, BadGuy or GoodGuy in place. On entry it turns off
 * gravity, zeroes velocity, saves their layer in LastLayer and moves them to layer 15. Each
 * physics step inside keeps them still and shifts them by v. On exit it restores the saved layer
 * and, for non-kinematic bodies, gravity, except for flying BadGuyMovement objects.
 */
using UnityEngine;

public class ForceField : MonoBehaviour {
	
	public Vector3 v;
	
	void Start () {
	
		 gameObject.layer = 16;//forcefield
	}
	
	
	public void OnTriggerEnter(Collider c){
		if(!c.isTrigger){
			if(c.CompareTag("Stuff")  || c.CompareTag("Thing") || c.CompareTag("BadGuy") || c.CompareTag("GoodGuy")){
				c.rigidbody.useGravity = false;
				c.rigidbody.velocity = new Vector3(0,0,0);
				if(c.GetComponent<LastLayer>() != null){
					int i = c.gameObject.layer;
					// Layer 15 is never saved, so an object already on it keeps its earlier saved
					// layer.
					if(i != 15){
						c.GetComponent<LastLayer>().L = c.gameObject.layer;
					}
				}else{
					c.gameObject.AddComponent<LastLayer>();
					int i = c.gameObject.layer;
					if(i != 15){
						c.GetComponent<LastLayer>().L = i;
					}
				}
				
				c.gameObject.layer = 15;
			}
		}
	}
	private void OnTriggerStay(Collider c){
		if(!c.isTrigger){
		if(c.CompareTag("Stuff")  || c.CompareTag("Thing")|| c.CompareTag("BadGuy") || c.CompareTag("GoodGuy")){
				if(c.rigidbody != null)
				c.rigidbody.velocity = new Vector3(0,0,0);
				c.gameObject.layer = 15;
				c.transform.position += v;
			}

		
	}
	}
	
	void OnTriggerExit(Collider c){
		if(!c.isTrigger){
		if(c.CompareTag("Stuff")  || c.CompareTag("Thing") || c.CompareTag("BadGuy") || c.CompareTag("GoodGuy")){
			// Relies on the LastLayer component added on entry.
			c.gameObject.layer = c.GetComponent<LastLayer>().L;
				if(c.rigidbody != null){
				if(!c.rigidbody.isKinematic){
					c.rigidbody.useGravity = true;
					if(c.CompareTag("BadGuy") || c.CompareTag("GoodGuy")){
						if(c.gameObject.GetComponent<BadGuyMovement>().flying){
						c.rigidbody.useGravity = false;
						}
					}
				}
				}
			}
		}
		// Objects named Attached are made kinematic on layer 11 whatever their tag or trigger
		// state.
		if(c.name == "Attached"){
			c.rigidbody.useGravity = false;
			c.rigidbody.isKinematic = true;
			c.gameObject.layer = 11;
		}
	}
}
