/*
 * Shop pickup whose price comes from the thing it offers. A player with enough gold pays, the
 * thing's colliders are enabled, and this item hides. Otherwise a refusal sound plays.
 */
using UnityEngine;
using System.Linq;

public class shopitem : MonoBehaviour {
	public TextMesh shoptxt;
	bool did=false;
	float t=0;
	public AudioClip toomuch;
	int cost;
	public GameObject MyThing;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (did) {
			t+=Time.deltaTime;
			if(t>1){
				did=false;t=0;
			}
		}
	}

	void OnTriggerEnter(Collider c){
		if (c.CompareTag ("Player")) {
 			PlayerMovement2 p=c.GetComponent<PlayerMovement2>();
			// g is the gold left after buying; a negative value means the player cannot afford it.
			int g=p.Gold-cost;
			if(g>=0){
				Kami.Inst.SetColliders(MyThing,true);
				gameObject.SetActive(false);
				p.Gold=g;
				p.goldl.GetComponent<TweenColor>().Toggle();
				p.UpdateStatusX();
				AudioSource.PlayClipAtPoint(audio.clip,transform.position);
			}else{
				if(!did){
					AudioSource.PlayClipAtPoint(toomuch,transform.position);
					did=true;
				}
				// Each failed touch resets t, so the refusal sound repeats only after a full
				// second with no failed touch.
				t=0;
			}
		}
	}

	void IMadeThisForYou(GameObject thing){
		level th=thing.GetComponent<level>();
		// Min 1 costs 100g and Min 26 costs 1000g, clamped and linear in between; Min 13.5 gives
		// 550g.
		cost=(int)Mathf.Lerp(100,1000,Mathf.InverseLerp(1,26,th.Min));
		shoptxt.text=cost+"g";
		MyThing=thing;
	}
}
