/*
 * While magic stays in the trigger, it calls InADoor on a MagicMissle, or else on a VineMagic. It
 * also sets InADoor on any player inside.
 */
using UnityEngine;

public class nomagic : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	void OnTriggerStay(Collider c){
		if (c.CompareTag ("Magic")) {
			MagicMissle m=c.GetComponent<MagicMissle>();
			if(m!=null){
				m.InADoor();
			}else{
				VineMagic v=c.GetComponent<VineMagic>();
				if(v!=null){v.InADoor();}
			}
		}
		if (c.CompareTag ("Player")) {//got him
			PlayerMovement2 p=c.GetComponent<PlayerMovement2>();
			p.InADoor=true;
		}
		
		
	}
}
