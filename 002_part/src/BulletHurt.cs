/*
 * Damages what a projectile trigger touches. Players (when hurtus is set) and bad guys take Dmg
 * reduced by their defence stats, while Stuff takes the full Dmg. Either kind of hit removes the
 * projectile unless notoast is set. Another solid collider removes it at once if untagged, and
 * otherwise after 0.2 s of staying inside; OnTriggerExit cancels that wait.
 */
using UnityEngine;

public class BulletHurt : MonoBehaviour {
	public bool hurtus = true;
	public int Dmg = 10;
	float timer;
	bool wall;
	public GameObject poof;
	public bool notoast;
	// Use this for initialization
	void Start () {
	
	}
	void OnTriggerEnter(Collider c) {
		if ((c.CompareTag("Player") && hurtus) || c.CompareTag("BadGuy")) {
			Kami.Stats s;
			if(c.CompareTag("Player")){
				PlayerMovement2 pm = c.GetComponent<PlayerMovement2>();
				s = pm.CollectStat();
			}else{
				BadGuyMovement bm = c.GetComponent<BadGuyMovement>();
				s = bm.CollectStat();
			}

			// This is the damage left after defence; for example, Dmg 10 with CalculateDefence
			// returning 3.0 gives 7.
			int infl = Dmg - (int)Kami.Inst.CalculateDefence(Dmg, s);
			c.SendMessage("Hit", infl,SendMessageOptions.DontRequireReceiver);
			if(!notoast){
				Destroy (gameObject);
			}
			dopoof();
		}else if(c.CompareTag("Stuff")){
			c.SendMessage("Hit", Dmg,SendMessageOptions.DontRequireReceiver);
			if(!notoast){
				Destroy (gameObject);
				dopoof();
			}
			
		}else{
			if(!c.isTrigger && !notoast){
				if(c.tag == "Untagged"){
					Destroy(gameObject);
				}
				wall = true;
			}
		}
		
	}
	
	void dopoof(){
		if(poof != null){
			Debug.Log ("poof");
			Instantiate(poof,transform.position, transform.rotation);
		}
	}
	
	void OnTriggerExit(Collider c) {
		wall = false;
		timer =0;
	}
	
	// Update is called once per frame
	void Update () {
		if(wall){
			timer += Time.deltaTime;
			if(timer > 0.2){
				Destroy(gameObject);
				dopoof();
			}
		}
	}
}
