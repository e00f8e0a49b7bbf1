using UnityEngine;

public class respawntrig : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnTriggerEnter(Collider c){
		if (c.CompareTag ("Player")) {
			// Entering marks the treasure as taken on the shared Kami instance.
			Kami.Inst.GotTheTreasure=true;

		}
	}
}
