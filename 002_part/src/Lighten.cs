/*
 * Drinking adds amt to the parent player's bright and calls SetLight. Without a PlayerMovement2
 * nothing happens.
 */
using UnityEngine;

public class Lighten : MonoBehaviour {
	
	public float amt;
	// Use this for initialization
	void Start () {
	
	}

	void Update () {
	
	}
	void Drink(){
		PlayerMovement2 p = transform.parent.GetComponent<PlayerMovement2>();
		
		if(p != null){
			p.bright += amt;
			p.SetLight();
		}

	}
}
