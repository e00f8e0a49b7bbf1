using UnityEngine;

/// <summary>
/// Removes every object that enters this trigger, players included.
/// </summary>
public class Eater : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider c){
		Destroy(c.gameObject);
	}
}
