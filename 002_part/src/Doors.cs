/*
 * A door in a linked pair. Unless it is secret, it registers itself with its grandparent through a
 * "Door" message. Each physics step it tracks which Player objects stand inside its box collider.
 * When every player is inside, it moves them, along with all Ghost objects, to OtherDoor. The
 * camera then moves to OtherDoor's room and that door lights up.
 */
using UnityEngine;
using System.Collections.Generic;
public class Doors : MonoBehaviour {

	public GameObject OtherDoor;
	public bool secret=false;
	bool waitforit = false;
	float timer=0;
	float m=0;
	public bool monstered = false;
	/// <summary>
	/// Set on the arrival door so that players landing there are not sent straight back.
	/// </summary>
	bool JustWent = false;
	
	/// <summary>
	/// Players currently inside this door's box collider.
	/// </summary>
	List<GameObject> Guys = new List<GameObject>();
	public GameObject backlight;
	 public Color black;
     public Color wentcolor;
	 bool lit = false;
	// Use this for initialization
	void Start () {
		if(!secret){
			Debug.Log ("sending door set");
			transform.parent.parent.SendMessage("Door", gameObject);
		}
	}

	void OnTriggerStay(Collider c){
		if(c.CompareTag("BadGuy") || c.CompareTag("GoodGuy") || c.CompareTag("Stuff")){
			
			Vector3 V = c.transform.position;
				// Objects of these tags drift toward -z by 2 units per second while they stay in
				// the trigger.
				V.z-= Time.fixedDeltaTime*2;
			c.transform.position = V;
		}
	}

	void FixedUpdate () {
		if(!Kami.Inst.Paused){
			if(waitforit){
				timer+=Time.deltaTime;
				if(timer>1){
					JustWent = false;
					waitforit = false;
				}
			}

			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			if(players.Length>0){
			foreach(GameObject G in players){
				if(GetComponent<BoxCollider>().bounds.Contains(G.transform.position)){
					if(!Guys.Contains(G)){
						Guys.Add (G);
					}
				}else{
					if(Guys.Contains(G)){
						Guys.Remove(G);
					}
				}
			}

			// The door fires only when all players are inside. For example, with 2 players and 1
			// inside, the count is 1 against 2, so nothing happens. JustWent clears only once the
			// box is empty, so arrivals must leave and re-enter.
			if(Guys.Count>0){
				if(!JustWent){
					if(Guys.Count == players.Length){
						Teleport();
						Guys.Clear ();
					}
				}
			}else{
				JustWent = false;
			}
			}
		}

		if(monstered){
			m+=Time.deltaTime;
		}
	}

	void Teleport(){
		Vector3 V = OtherDoor.transform.position;
		// Arrivals land 0.25 above the other door.
		V.y+=0.25f;
		GameObject[] ghosts = GameObject.FindGameObjectsWithTag("Ghost");
		foreach(GameObject G in ghosts){
			G.transform.position = V;
		}
		foreach(GameObject G in Guys){
			G.transform.position = V;
		}
		OtherDoor.GetComponent<Doors>().GoThrough();
		// The camera goes to the same grandparent object the other door registered with in Start.
		Kami.Inst.thecamotron.Teleport(OtherDoor.transform.parent.parent.gameObject);
		OtherDoor.GetComponent<Doors>().Colorize();
	}

	public void GoThrough(){
		JustWent = true;
	}

	public void Colorize(){
		lit = true;
		renderer.material.SetColor("_Emission", wentcolor);
		backlight.light.enabled = true;
        
	}
	/// <summary>
	/// Every enable resets the door to unlit, with black emission and the backlight off.
	/// </summary>
	void OnEnable(){
		
		lit=false;
		renderer.material.SetColor("_Emission", black);
		backlight.light.enabled = false;
        
	}

	float ftl=0;
	float flick=0;
	bool flashit = false;
	bool sw = false;
	void Flash(){
		flashit = true;
		Debug.Log ("DoFlash");
	}
	void Update(){

		// Flash toggles the emission roughly every 0.05 s for 2 s, with toggles tied to frame
		// timing. It then restores the lit or unlit color.
		if(flashit){ftl+=Time.deltaTime;
			if(ftl<2){
				flick+=Time.deltaTime;
				if(flick>0.05){
					flick=0;
					sw=!sw;
					if(sw){
						renderer.material.SetColor("_Emission", wentcolor);
					}else{
						renderer.material.SetColor("_Emission", black);
					}
				}
			}else{
				flashit = false;
				ftl=0;flick=0;
				if(lit){
					renderer.material.SetColor("_Emission", wentcolor);
				}else{
					renderer.material.SetColor("_Emission", black);
				}
			}
		}
	}
}
