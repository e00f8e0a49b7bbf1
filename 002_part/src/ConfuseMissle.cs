/*
 * Confuses the first player or bad guy it touches and parents a poof effect to that target. Other
 * solid colliders end it at once if untagged, and otherwise after 0.2 s inside.
 */
using UnityEngine;

public class ConfuseMissle : MonoBehaviour {
	public float amt = 15;
	public GameObject poof;
	bool hit;
	float timer;
	bool wall;
	// Use this for initialization
	void Start () {
	}
	void OnTriggerEnter(Collider c) {
		if (c.CompareTag("Player") || c.CompareTag("BadGuy")) {
			// Destroy only takes effect at frame end, so this flag stops a second trigger in the
			// same frame from confusing again.
			if(!hit){
				hit = true;
				c.SendMessage("Confused", amt);
				GameObject g = Instantiate(poof,transform.position, transform.rotation)as GameObject;
				g.transform.parent = c.transform;
				Destroy (gameObject);
			}
		}else{
			if(!c.isTrigger){
				if(c.tag == "Untagged"){
					Destroy(gameObject);
				}
				wall = true;
			}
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
			}
		}
	}
}
