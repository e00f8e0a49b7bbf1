using UnityEngine;

/// <summary>
/// A switch that a player entering flips, flicking each of Flicked (moveFloorSwitch, Fireswitch)
/// on or off with it.
/// </summary>
public class Switch : MonoBehaviour {

	public GameObject[] Flicked;
	public bool on = false;
	float lastFlick = -1;

	// A player's colliders enter together: one flip a step.
	void OnTriggerEnter(Collider c){
		if(c.CompareTag("Player") && Time.time != lastFlick){
			lastFlick = Time.time;
			on = !on;
			foreach(GameObject g in Flicked){
				g.SendMessage("Flick", on);
			}
		}
	}
}
