/*
 * Drives the game camera: menu states send it to fixed points, play follows the Players, and room
 * or floor changes fade to black, move everyone, then fade back in. Each frame Update runs exactly
 * one mode, checked in this order: the fade-out wait, the fade-in, or following. The wait ends by
 * reloading the scene on reset, or otherwise by TeleEnd. Teleport and TeleportFloor start the
 * wait, and TeleEnd moves the carried players to the target door and snaps the camera into place.
 * LateUpdate then rounds the final position through Kami.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CamOTron : MonoBehaviour {
	public Camera cam;
	public GameObject MenuScript;
	public float smoothspeedy = 1.0f;
	public float smoothspeedx = 3.0f;
	public float dscale = 8;
	public float maxx = 4;
	public float guiscale = 1;
	
	Vector3 v;
	public GameObject[] AllEverybody;
	public GameObject[] Players;
	public Vector3 camerastart;
	public Vector3 Target;

	public Vector3 vTavern;
	public Vector3 vMenu;
	public Vector3 vSettings;
	public Vector3 vControlers;
	public Vector3 vRes;
	public Vector3 vNames;

	public GameObject Scoreboard;
	public float y = 9;
	public float z = -16;
	public float x = 0;
	public GameObject Spawn;
	public TweenAlpha BlackDrop;
	public float FadeWait = 0.5f;
	private float fadealpha;
	bool reseting;
	float fadetime = 0;
	/// <summary>
	/// Marks the fade-out; Update ends it by reloading when reseting is set, and by calling TeleEnd
	/// otherwise.
	/// </summary>
	bool wait;
	
	public bool Playing = true;
	
	public bool Pause = true;

	public string[] dietalk;
	
	/// <summary>
	/// Players to carry in the next floor change, copied from the list given to TeleportFloor.
	/// </summary>
	List<GameObject> Guys = new List<GameObject>();
	
	private bool changefloor = false;
	private int NextFloor;
	private GameObject OtherDoor;
	
	private bool fadeout = false;
	/// <summary>
	/// True from the start, so the scene opens with a fade in from black.
	/// </summary>
	private bool fadein = true;
	
	public GameObject LastRoom;
	public GameObject ThisRoom;
	
	void Awake(){
		transform.position = camerastart;
		AllEverybody = GameObject.FindGameObjectsWithTag("Player");
		Target = camerastart;
		fadein = true;
	}
	
	void Tavern(){
		Players = GameObject.FindGameObjectsWithTag("Nothing");
		// When Players is empty, Update centres the camera on Target, which each menu method sets.
		Target = vTavern;
		Kami.Inst.Paused = false;
		Screen.showCursor = false;
	}
	void Names(){
		Players = GameObject.FindGameObjectsWithTag("Nothing");
		MenuScript.SendMessage("SetMenu",1);
		Target = vNames;
	}
	void Follow(){
		// RefreshPlayers refetches only when Players is not empty.
		StartCoroutine("RefreshPlayers");
		Playing = true;
		Kami.Inst.Paused = false;
		Screen.showCursor = false;
	}
	void Menu(){
		Players = GameObject.FindGameObjectsWithTag("Nothing");
		Target = vMenu;
		MenuScript.SendMessage("SetMenu",0,SendMessageOptions.RequireReceiver);
		Kami.Inst.Paused = true;
		Screen.showCursor = true;
	}
	void Settings(){
		Players = GameObject.FindGameObjectsWithTag("Nothing");
		MenuScript.SendMessage("SetMenu",1);
		Target = vSettings;
	}
	void Controlers(){
		Players = GameObject.FindGameObjectsWithTag("Nothing");
		MenuScript.SendMessage("SetMenu",2);
		Target = vControlers;
	}
	void Res(){
		Players = GameObject.FindGameObjectsWithTag("Nothing");
		MenuScript.SendMessage("SetMenu",3);
		Target = vRes;
	}
	
	public IEnumerator RefreshPlayers(){
		if(Players.Length>0){
			Players = GameObject.FindGameObjectsWithTag("Player");
			Debug.Log("PlayerCOunt:" + Players.Length);
			Kami.Inst.Paused = false;
			Kami.Inst.Playing = true;
			// With no players left the game ends: after 2 seconds the black drop toggles and the
			// scoreboard appears.
			if(Players.Length==0)
			{
				Playing = false;
				Kami.Inst.Playing = false;
				yield return new WaitForSeconds(2);
				BlackDrop.Toggle();
				Scoreboard.SetActive(true);
			}
		}
	}
	
	void ResetGame(){
		// Fades to black, then reloads the Dungeon scene.
		reseting = true;
		wait = true;
		fadetime = 0;
	}
	
	void Update () 
	{
		if(wait)
		{
			fadetime+=Time.deltaTime;
			// Alpha rises from 0 to 1 over FadeWait; e.g. with FadeWait 0.5, 0.25 seconds gives
			// alpha 0.5.
			BlackDrop.alpha = Mathf.InverseLerp(0,FadeWait,fadetime);
			if(fadetime>FadeWait)
			{
				if(reseting)
				{
					Application.LoadLevel("Dungeon");
				}else{
			wait = false;
			TeleEnd();}
			}
		}else
		if(fadein)
		{
			fadetime+=Time.deltaTime;
			// The fade-in mirrors the fade-out, going from 1 down to 0, and pins alpha to 0 when
			// it ends.
			if(fadetime>FadeWait)
			{
				BlackDrop.alpha = 0;
				fadein = false;
			}else
			BlackDrop.alpha = Mathf.InverseLerp(FadeWait,0,fadetime);
		}else
		if(Players.Length>0 || Playing)
		{
		// Bounds of all followed players, seeded from the first player, or from Target when there
		// are none.
		Vector3 first = Target;
		if(Players.Length>0){
			first = Players[0].transform.position;
		}
		float maxx = first.x;
		float minx,maxy,miny,maxz,minz;
		minx = first.x;
		maxy = first.y;
		miny = first.y;
		minz = first.z;
		maxz = first.z;
		int i=0;
		
		foreach(GameObject g in Players)
			{
				v = g.transform.position;
				
				if(v.x>maxx)
				{
					maxx = v.x;
				}
				if(v.x<minx)
				{
					minx = v.x;
				}
				if(v.y>maxy)
				{
					maxy = v.y;
				}
				if(v.y<miny)
				{
					miny = v.y;
				}
				if(v.z>maxz)
				{
					maxz = v.z;
				}
				if(v.z<minz)
				{
					minz = v.z;
				}
				i++;
			}
			// With two or more players, the camera aims at the centre of their bounds, and field
			// of view eases toward half the diagonal plus one, with the field this.maxx as the
			// floor; e.g. players 10 apart give 5.5. The plain maxx here is the local bound.
			if(i>1)
			{
				Vector3 maxV = new Vector3(maxx,maxy,maxz);
				Vector3 minV = new Vector3(minx,miny,minz);
				v = Vector3.Lerp(maxV,minV,0.5f);
				float dist = Vector3.Distance(maxV,minV)+1;
				dist*=0.5f;
				if(dist<this.maxx)
				{
					dist = this.maxx;
				}
				cam.fieldOfView = Mathf.Lerp(cam.fieldOfView,dist,Time.deltaTime*smoothspeedx);
			}else
			{
				v = first;
				// With a single player, the camera centres on it and eases toward a field of view
				// of 4.
				cam.fieldOfView = Mathf.Lerp(cam.fieldOfView,4,Time.deltaTime*smoothspeedx);
			}
			// The x, y and z fields offset the camera from the aim point.
			v.y+=y;
			v.z+=z;
			v.x+=x;
			float d = Vector3.Distance(transform.position,v);

			// Jumps over 20 close 10% of the gap each frame, gaps under 0.1 cause no move, and
			// otherwise x eases at smoothspeedx while y and z ease at smoothspeedy.
			if(d>20)
			{
				transform.position = Vector3.Lerp(v,transform.position,0.9f);
			}
			else
			if(d<0.1f)
			{
				
			}else
			{
				v.z = Mathf.Lerp(transform.position.z,v.z,Time.deltaTime*smoothspeedy);
				v.y = Mathf.Lerp(transform.position.y,v.y,Time.deltaTime*smoothspeedy);
				v.x = Mathf.Lerp(transform.position.x,v.x,Time.deltaTime*smoothspeedx);
				transform.position = v;
			}
			
		}
		
	}
	
	void Shake(float amt)
	{
		// Shakes the camera object on x and y by amt for amt seconds.
		iTween.ShakePosition(gameObject, new Vector3(amt,amt,0), amt);
	}
	
	public void Teleport(GameObject newroom)
	{
		Debug.Log("Teleport");
		// Starts the fade-out; TeleEnd runs once it completes.
		wait = true;
		fadetime = 0;
		fadeout = true;
		
		changefloor = false;
		
		// Only the two newest rooms stay active: the one before last is hidden, and the current
		// room becomes LastRoom and stays on.
		if(LastRoom!=null)
		{
			LastRoom.SetActive(false);
		}
		Kami.Inst.ActivateParents(newroom);
		newroom.SetActive(true);
		if(ThisRoom!=null)
		{
			LastRoom = ThisRoom;
			Kami.Inst.ActivateParents(ThisRoom);
			ThisRoom.SetActive(true);
		}
		ThisRoom = newroom;
		
		// Every player found at Awake is told the new room.
		foreach(GameObject g in AllEverybody)
		{
			g.GetComponent<PlayerMovement2>().SetRoom(ThisRoom);
		}
	}
	
	public void TeleportFloor(GameObject ODoor, List<GameObject> G)
	{
		Debug.Log("Cam-o-Tron Teleport Floor");
		OtherDoor = ODoor;
		
		// Enemies are de-aggroed before the move, and DontRequireReceiver lets objects without
		// DeAgro pass without error.
		GameObject[] bg = GameObject.FindGameObjectsWithTag("BadGuy");
			foreach(GameObject g in bg)
			{
				g.SendMessage("DeAgro",SendMessageOptions.DontRequireReceiver);
			}
		
		// The room is the door's grandparent, and the floor is the next parent up.
		Transform k = OtherDoor.transform.parent;
		
		if(k!=null)
		{
			k = k.parent;
		}
		
		if(k!=null)
		{
			ThisRoom = k.gameObject;
		}
		
		Guys = new List<GameObject>();
		Guys.AddRange(G);
		Debug.Log("Guys about to tele: " + Guys.Count);
		wait = true;
		fadetime = 0;
		fadeout = true;
		changefloor = true;
		

		int i = 0;

		Transform t = OtherDoor.transform.parent;
		
		if( t != null)
		{
			t = t.parent;
		}
	
		if( t != null)
		{
			t = t.parent;		
		}
		
		if(t!=null)
		{
			string s = t.name;
			Debug.Log("TELEPORT TO FLOOR: " + s);
			s = s.Replace("Floor",string.Empty);
			// The floor number comes from that object's name with "Floor" removed; e.g. Floor3
			// gives 3, and a name that does not parse gives 0.
			int.TryParse(s, out i);
		}
		NextFloor = i;
		
		foreach(GameObject g in AllEverybody)
		{
			g.GetComponent<PlayerMovement2>().SetRoom(ThisRoom);
		}
	}
	
	void TeleEnd(){
		cam.transform.localPosition = new Vector3(0,0,0);
		// Guys is filled only by TeleportFloor; before any floor change it is empty.
		Debug.Log("Guys to tele: " + Guys.Count);
		if(changefloor)
		{
			Kami.Inst.ChangeFloor(NextFloor);
			Vector3 newpos = OtherDoor.transform.position+new Vector3(0.05f,0,0.1f);
			
			// Ghosts and then Guys are stacked at the target door, each 0.1 further back in z than
			// the last.
			GameObject[] stor = GameObject.FindGameObjectsWithTag("Ghost");
				foreach(GameObject g in stor)
				{
					g.transform.position = newpos;
					newpos.z-=0.1f;		
				}
			
			foreach(GameObject g in Guys)
			{
				g.transform.position = newpos;
				newpos.z-=0.1f;
				g.GetComponent<PlayerMovement2>().LeftTavern = true;
				Debug.Log("Teleporting: " + g.name);
			}
			OtherDoor.GetComponent<Stairs>().GoThrough();
			
			// A start door returns the camera to the tavern view.
			if(OtherDoor.GetComponent<Stairs>().IsStart)
			{
				Tavern();
			}
			Kami.Inst.ActivateParents(ThisRoom);
			ThisRoom.SetActive(true);
		}
		// Snaps the camera to the first player, or to Target, with the same offsets as Update,
		// then starts the fade-in.
		if(Players.Length>0){
			v = Players[0].transform.position;
			
		}else{v = Target;}
			v.y+=y;
			v.z+=z;
			v.x+=x;
			transform.position = v;
			fadein = true;
			fadetime = 0;
			Debug.Log("Teleport End, Fade in");
	}
	
	void LateUpdate(){
		// Runs after Update has moved the camera, so the rounded position is the one that renders.
		transform.position = Kami.Inst.RoundVector(transform.position);
	}
}
