/*
 * Trigger zone that charges the player the blacksmith's cost and sends the smith to upgrade them,
 * or plays a too-expensive sound no more than about once a second.
 */
using UnityEngine;

public class BuyanUpgrade : MonoBehaviour {

	private Blacksmith bs;
	private BadGuyMovement bm;
	
	private float t;
	
	public GameObject theBlacksmith;
	
	public AudioClip toomuch;
	
	bool did;
	private float t2;
	bool ok = true;
	
	// Use this for initialization
	void Start () {
		bs = theBlacksmith.GetComponent<Blacksmith>();
		bm = theBlacksmith.GetComponent<BadGuyMovement>();
	}
	
	// Update is called once per frame
	void Update () {
		// Capping t keeps it from growing forever, since only whether it exceeds 2 matters.
		if(t < 100)
		t += Time.deltaTime;
		
		if(did){
		t2 += Time.deltaTime;
		if(t2 > 1){
		did = false;
		t2 = 0;
			}
		}
	}
	
	
	void OnTriggerEnter(Collider c){
		if(c.CompareTag("Player")){
			if(ok){
				if(!bs.Upgradin){
				// Every attempt, paid or not, resets this two-second wait.
				if(t > 2){
					t = 0;
					Debug.Log("Upgrade triggered");
					PlayerMovement2 p = c.GetComponent<PlayerMovement2>();
					int i = p.Gold - bs.cost;
					if(i >= 0){
						print ("you have enough money");
						p.Gold = i;
						p.goldl.GetComponent<TweenColor>().Toggle();
						p.UpdateStatusX();
						// ok stays false until the player leaves the trigger, so one visit buys
						// once.
						ok = false;
						audio.Play();
						
						// Setting Upgradin stops the smith's anvil routine, and he calls DoUpgrade
						// on touching this player, which refunds cost if nothing upgradable is
						// held.
						bs.WhoToUpgrade = c.gameObject;
						bs.Upgradin = true;
						theBlacksmith.SendMessage("SetGoodness", true);
						bm.AgroMe(c.gameObject);
					}
					else{
						// Update clears did a second later, so the sound can repeat.
						if(!did){
						AudioSource.PlayClipAtPoint(toomuch, transform.position);
						did = true;
						}
						t2 = 0;
						
					}
				}
				}
			}
		}
	}
	
	void OnTriggerExit(Collider c){
		if(c.CompareTag("Player")){
			Debug.Log("Player Exit Buy");
			ok = true;
		}
	}
}
