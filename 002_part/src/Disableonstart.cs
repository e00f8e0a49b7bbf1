using UnityEngine;

public class Disableonstart : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		// Deactivating in Awake hides it before any frame; Update then never runs.
		gameObject.SetActive (false); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}	
