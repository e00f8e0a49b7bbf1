/*
 * A damaging trigger: entering attaches a lavatick to a creature or Stuff, and each stay step
 * deals dmg only while that lavatick is not cold, then marks it cold. Options add burning, shoves,
 * impulses, an entry effect and destruction of Thing and Stuff objects.
 */
using UnityEngine;

public class HurtOnStay : MonoBehaviour {
	public int dmg = 1;
	public bool nukethings;
	public GameObject enterparty;
	public bool kick;
	public float blast = 3f;
	public float lavatime = 1f;
	float timer;
	public bool megakill;
	public bool Fire;
	public GameObject Burning;
	public string name = "Fell into a Lava Pit";
	public bool notpeople;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider c){
		if(!c.isTrigger){
			if(nukethings){
				if(c.tag == "Thing" || c.tag == "Stuff"){
					Destroy(c.gameObject);
				}
			}
			// Read before the tag check so that a lavatick is added only once per object;
			// setlavatime passes this hazard's lavatime to it.
			lavatick l = c.GetComponent<lavatick>();
			if(enterparty != null && Kami.Inst.intheroom(gameObject)){
				Instantiate(enterparty,c.transform.position,c.transform.rotation);
			}
			if(c.CompareTag("Player") || c.CompareTag("BadGuy") || c.CompareTag("GoodGuy")  || c.CompareTag("Stuff")){
				if(l == null){
					c.gameObject.AddComponent<lavatick>();
					c.gameObject.SendMessage("setlavatime", lavatime);
				}
			}
		}
	}
	void OnTriggerExit(Collider c){
	}

	
	void OnTriggerStay(Collider c) {
		if (!c.isTrigger) {
			if ((c.CompareTag("Player") && !notpeople) || c.CompareTag("BadGuy") || c.CompareTag("GoodGuy") || c.CompareTag("Stuff")) {
				if(Fire){
					bool g = false;
					Burnin b = c.GetComponent<Burnin>();
					if(b == null){
						c.gameObject.AddComponent<Burnin>();
						c.SendMessage("Okay");
						g = true;
					}else if(!b.onfire){
						b.t = 0;
						b.onfire = true;
						g = true;
					}
					// The flame effect spawns only when the target newly catches fire. It is
					// centred on the target's bounds and parented so it follows.
					if(g){
						GameObject f = Instantiate(Burning, c.bounds.center,c.transform.rotation) as GameObject;
						f.transform.localScale = new Vector3(1,1,1);
						f.transform.parent = c.transform;
						f.SendMessage("FIRE");
					}

				}
				lavatick l = c.GetComponent<lavatick>();
				// megakill skips the cold gate, so damage then lands on every stay step.
				if(!l.cold || megakill){
					c.SendMessage("IHitYou", name, SendMessageOptions.DontRequireReceiver);
					c.SendMessage("Hit", dmg,SendMessageOptions.DontRequireReceiver);
					if(enterparty != null && Kami.Inst.intheroom(gameObject)){
						Instantiate(enterparty,c.transform.position,c.transform.rotation);
					}
					if(kick && c.CompareTag("Player")){
						c.SendMessage("Shove", (c.transform.position - transform.position).normalized * blast);
					}
					l.cold = true;
				}
			}
			// Applies to any rigidbody, tagged or not, on each stay step; a blast of 3 gives an
			// impulse of length 3 pointing away from the hazard.
			if (kick && c.rigidbody != null) {

				c.rigidbody.AddForce ((c.transform.position - transform.position).normalized * blast, ForceMode.Impulse);
			}
		}
	}

}
