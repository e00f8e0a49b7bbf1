using UnityEngine;

/// <summary>
/// A switch that a player entering flips, flicking each of Flicked (moveFloorSwitch, Fireswitch)
/// on or off with it.
/// </summary>
public class Switch : MonoBehaviour {

	public GameObject[] Flicked;
	public bool on = false;

	void OnTriggerEnter(Collider c){
		if(c.CompareTag("Player")){
			on = !on;
			foreach(GameObject g in Flicked){
				g.SendMessage("Flick", on);
			}
		}
	}
}
