using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Stairs linked to OtherDoor on another floor (or the tavern); once every player stands inside
/// its box, the camera takes the party to the linked floor.
/// </summary>
public class Stairs : MonoBehaviour {

	public GameObject OtherDoor;
	public bool IsStart = false;
	bool JustWent = false;

	List<GameObject> Guys = new List<GameObject>();

	void FixedUpdate () {
		if(!Kami.Inst.Paused){
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			Guys.Clear();
			foreach(GameObject G in players){
				if(GetComponent<BoxCollider>().bounds.Contains(G.transform.position)){
					Guys.Add(G);
				}
			}
			if(Guys.Count == 0){
				JustWent = false;
			}else if(!JustWent && Guys.Count == players.Length){
				// Set here too, so the party is not sent twice while the camera fades.
				JustWent = true;
				Kami.Inst.thecamotron.TeleportFloor(OtherDoor, Guys);
				// Leaving the tavern: the camera follows the party again, as the menu's resume does.
				if(IsStart){
					Kami.Inst.thecamotron.Players = players;
					Kami.Inst.cam.SendMessage("Follow");
				}
			}
		}
	}

	public void GoThrough(){
		JustWent = true;
	}
}
