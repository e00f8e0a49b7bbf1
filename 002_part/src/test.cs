using UnityEngine;

public class test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Disables this object's collider at start.
		collider.enabled=false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
