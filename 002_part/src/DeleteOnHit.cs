using UnityEngine;

/// <summary>
/// Removes this object the first time a collider tagged Player enters its trigger.
/// </summary>
public class DeleteOnHit : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	void OnTriggerEnter(Collider c){
		if (c.CompareTag ("Player")) {
			Destroy(gameObject);
		}
	}
}
