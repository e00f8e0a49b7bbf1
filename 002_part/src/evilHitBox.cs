/*
 * Acts as an aggro sensor for an enemy that has no target, and only while the game is unpaused. A
 * good one reacts to bad guys, and any other reacts to players and good guys, sending OnAgro if a
 * linecast hits nothing or hits such a target first. Stuff and Thing objects without XP in their
 * names trigger OnAgroStuff when the line is unobstructed.
 */
using UnityEngine;

public class evilHitBox : MonoBehaviour {
	
	BadGuyMovement bm;
	public bool good;
	
	void Start(){
		bm = transform.parent.GetComponent<BadGuyMovement>();
	}
	
	void OnTriggerEnter(Collider c){
		if(bm != null && bm.Target == null){
			if(good){
				if(c.CompareTag("BadGuy") && !Kami.Inst.Paused){
					RaycastHit h = new RaycastHit();
					bool bb = Physics.Linecast(c.transform.position, transform.parent.position, out h);
					if(!bb || h.collider.CompareTag("GoodGuy")){
						transform.parent.SendMessage("OnAgro", c,SendMessageOptions.DontRequireReceiver);
					}
					
				}
			}else{
				if((c.CompareTag("Player") || c.CompareTag("GoodGuy")) && !Kami.Inst.Paused){
					RaycastHit h = new RaycastHit();
					bool bb = Physics.Linecast(transform.parent.position, c.transform.position, out h);
					if(!bb  || h.collider.CompareTag("Player") || h.collider.CompareTag("GoodGuy")){
						transform.parent.SendMessage("OnAgro", c);
					}
				}
			}
			if(c.CompareTag("Stuff") || c.CompareTag("Thing")){
				if(!Kami.Inst.Paused && !c.name.Contains("XP")){
					// Every layer except layer 14 can block this line of sight.
					int layerMask = 1 << 14;
					layerMask = ~layerMask;
					RaycastHit h = new RaycastHit();
					bool bb = Physics.Linecast(c.transform.position, transform.parent.position, out h, layerMask);
					if(!bb){
						transform.parent.SendMessage("OnAgroStuff", c);
					}
				}
	
			}
		}
	}
}
