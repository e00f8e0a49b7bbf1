/*
 * Tells the parent object BatCameBack, passing the collider's object, when a collider named VBat
 * enters this trigger.
 */
using UnityEngine;

public class BatBox : MonoBehaviour {

	void Start () {
	
	}
	
	void OnTriggerEnter(Collider c){
		if(c.name == "VBat"){
			transform.parent.SendMessage("BatCameBack", c.gameObject);	
		}
	}
}
