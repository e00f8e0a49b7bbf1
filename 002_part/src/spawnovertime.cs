/*
 * Every howoften seconds, spawns a random prefab from Spawns under this object's parent, then
 * stops PartyToStop's emitter. It destroys itself once PartyToStop is gone.
 */
using UnityEngine;

public class spawnovertime : MonoBehaviour {
	public int howmany=5;
	public float howoften=.5f;
	public GameObject[] Spawns;
	bool toast=false;
	public GameObject PartyToStop;
	float t;
	int ind=0;
	public int Max=20;

	// Use this for initialization
	void Start () {
		GameObject[] all=GameObject.FindGameObjectsWithTag("BadGuy");
		// If more than Max BadGuy objects already exist, nothing is spawned.
		if (all.Length > Max) {
			howmany=0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime;
		if (t > howoften) {
			if(!toast){
				// ind is raised before the test, so howmany 5 yields four spawns.
				ind++;
				if(ind<howmany){
					GameObject pow = Instantiate(Spawns[Random.Range(0,Spawns.Length)], transform.position, transform.rotation) as GameObject;
					pow.transform.parent=transform.parent;
				}else{
					toast=true;
					PartyToStop.particleEmitter.emit=false;
				}
			}
			t=0;
		}
		if(PartyToStop==null){Destroy(gameObject);}
	}
}
