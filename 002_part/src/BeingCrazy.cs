/*
 * Spawns an object at this position each frame once more than a tenth of a second has built up,
 * and parents each one to the current room.
 */
using UnityEngine;

public class BeingCrazy : MonoBehaviour {
	
	public GameObject Crate;
	public GameObject Keg;
	
	private float t;
	private int c;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		t += Time.deltaTime;
		if(t > .1f){
			// The count rises before the checks, so counts 1 to 499 make crates, 500 to 509 make
			// ten kegs, and later frames make nothing.
			c++;
			if(c < 500){
			GameObject K = Instantiate(Crate, transform.position, transform.rotation) as GameObject;
				
				K.transform.parent = Kami.Inst.thecamotron.ThisRoom.transform;
			}
			else if(c< 510){
			GameObject K = Instantiate(Keg, transform.position, transform.rotation) as GameObject;
				K.transform.parent = Kami.Inst.thecamotron.ThisRoom.transform;
			}
		}
	}
}
