/*
 * Entering the trigger charges cost and spawns three crates at the first three spawn points, each
 * holding a random entry from insides. Once any crate is gone, the others are destroyed and the
 * text shows again.
 */
using UnityEngine;

public class Gamble : MonoBehaviour {

	
	public GameObject crate;
	public GameObject text;
	public Transform[] spawnpoints;
	private GameObject Left;
	
	private GameObject Right;
	
	private GameObject Mid;
	public int cost = 50;
	public GameObject[] insides;
	bool did;
	private float t;
	private float t2;
	public bool cratesout;
	
	public AudioClip toomuch;
	
	
	// Use this for initialization
	void Start () {
	
		
	}
	
	
	
	// Update is called once per frame
	void Update () {
		
		if(cratesout){
		// Breaking one crate ends the round, so only one pick is won per payment.
		if(Left == null || Right == null || Mid == null){
			cratesout = false;
			breakc(Left);
			breakc(Right);
			breakc(Mid);
			text.SetActive(true);
		}
		}
		
		
		// While did is set, both purchases and the too-expensive sound are blocked for one second.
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
			if(!did){
				if(!cratesout){
					PlayerMovement2 p = c.GetComponent<PlayerMovement2>();
					int i = p.Gold - cost;
					if(i >= 0){
						p.Gold = i;
						p.goldl.GetComponent<TweenColor>().Toggle();
						p.UpdateStatusX();
						
						audio.Play();
						did = true;
						Left = makecrate(spawnpoints[0]);
						Right = makecrate(spawnpoints[1]);
						Mid = makecrate(spawnpoints[2]);
						text.SetActive(false);
						cratesout = true;
					}
					else{
						AudioSource.PlayClipAtPoint(toomuch, transform.position);
						did = true;
						t2 = 0;
					}
				}
			}
		}
	}
	
	void breakc(GameObject cr){
		if(cr != null)
		Destroy(cr);
	}
	
	GameObject makecrate(Transform tr){
		GameObject g = Instantiate(crate, tr.position, tr.rotation) as GameObject;
		// Integer Random.Range excludes 3, so only indexes 0 to 2 are used, and insides needs at
		// least three entries.
		g.GetComponent<Crates>().Item = insides[Random.Range(0, 3)];
		return g;
	}
}
