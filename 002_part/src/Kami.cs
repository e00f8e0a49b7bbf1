/*
 * Kami is a single scene-wide manager that pre-builds every dungeon floor at startup and then
 * answers spawn, damage, input and activation queries for the rest of the game. Start loads
 * display and effect preferences, publishes the instance through Inst, shuffles potion colours,
 * and buckets spawnable prefabs by floor. It then calls MakeDungeon once per floor from
 * StartingFloor up to 27 and keeps each result inactive in Floors until ChangeFloor switches to
 * it. Generation runs through shared fields rather than parameters: Floor, CurrentRoomOffset,
 * workingoffset, TheseRooms, LastStairs, ThisFloorStairs and lightswitch are all read and written
 * across MakeDungeon, the room builders and the light spawners. SortStuff must run before any Get*
 * spawn query, because those index the per-floor buckets by the current Floor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//THIS IS THE ONE MANAGER OBJECT. THERE IS ALWAYS ONLY ONE. 
//IT WILL TAKE CARE OF DUNGEON GENERATION, GAME LOOP AND WILL PERFORM ALL HIT DETECTION

public class Kami : MonoBehaviour {

	public enum Platform{computer,ouya,android};
	public Platform PForm;
	public static Kami Inst;
	public GameObject me;	

	public CamOTron thecamotron;
	public GameObject cam;
	public GameObject TavernDoor;
	/// <summary>
	/// Generated floor roots, stored so that floor number F sits at index F - StartingFloor.
	/// </summary>
	private List<GameObject> Floors;
	public GameObject SessionObj;
	public bool GotTheTreasure = false;
	/// <summary>
	/// Down-stairs object of the previously generated floor; MakeARoom links the next floor's
	/// up-stairs to it.
	/// </summary>
	private GameObject LastStairs;
	/// <summary>
	/// Most recent down-stairs (or orbital platform stairs) placed while generating the current
	/// floor.
	/// </summary>
	private GameObject ThisFloorStairs;

    //Potion Jokes//
    public string[] Potions;
    public string[] PotionNames;
    /// <summary>
    /// Maps each entry of Potions to a distinct colour and name pair, filled once by
    /// ShufflePotionColor.
    /// </summary>
    public SortedList<string, Potion> PotionColor;

    //World Generators//
    public Color[] ShirtColors;
    public Color[] PotionColors;
    public Color[] HairColors;
    public Color[] SkinColors;
    public int attackcount = 0;
		
	/// <summary>
	/// Amount each new room is shifted after it is built: RoomOffset upward in y and four times
	/// RoomOffset in z.
	/// </summary>
	public float RoomOffset = 6f;
	public GameObject[] Tiles;
	public GameObject[] TilesSpecial;
	public GameObject[] Doors;
	public GameObject[] SecretDoors;
	public GameObject[] StairsUp;
	public GameObject[] StairsDown;
	public GameObject[] RoomCapsRight;
	public GameObject[] RoomCapsLeft;
	public GameObject[] NPCRoom;
	/// <summary>
	/// First floor number generated; Floors indices are taken relative to it.
	/// </summary>
	public int StartingFloor = 1;
	/// <summary>
	/// Current floor number. It is 0 outside generation until ChangeFloor is called, and it drives
	/// all spawn tables and the RollForRange odds.
	/// </summary>
	public int Floor = 0;
	/// <summary>
	/// Bounds for Random.Range when picking the room count; the upper bound is exclusive and the
	/// result must be at least 3 for MakeDungeon's three special rooms.
	/// </summary>
	public int RoomMin = 0;
	public int RoomMax = 0;
	
	/// <summary>
	/// Scratch list of rooms for the floor currently being generated; MakeDungeon clears it and
	/// empties it while wiring doors.
	/// </summary>
	public List<Roomdata> TheseRooms = new List<Roomdata>();
	
	/// <summary>
	/// Running vertical placement of rooms; reset to 0 after each floor, so every floor's rooms
	/// start from the same origin.
	/// </summary>
	private float CurrentRoomOffset;
	
	/// <summary>
	/// Position where the next tile is placed, taken from the previous tile's "1End" child.
	/// </summary>
	private Vector3 workingoffset;
	
	/// <summary>
	/// Room length bounds in tiles, upper bound exclusive; with 4 and 8 a room has 4 to 7 tiles.
	/// </summary>
	public int minRoomSize = 4;
	public int maxRoomSize = 8;

	public GameObject orbitalplatform;
	public GameObject TREASURE;
		
	public float MinLightDist = 10;
	public float MaxLightDist = 20;
	private float lightoffset = 0;
	/// <summary>
	/// Alternates between overhead and underfoot lights. It is a field, so the alternation carries
	/// on from room to room and floor to floor.
	/// </summary>
	private bool lightswitch = true;
	public Color[] lightcolors;
	public Color[] underlightcolors;
	public float lightintensitymax = 3f;
	public GameObject LightObj;

	//objects are sorted into lists
	public GameObject[] items;
	public GameObject[] weapons;
	public GameObject[] potionz;
	public GameObject[] monsters;
	public GameObject[] nonmonsters;
	public GameObject[] smallmonsters;
	public GameObject[] rareitems;
	public GameObject[] bosses;
	public GameObject[] Title;

	public GameObject[] Scary;

	/// <summary>
	/// Per-floor buckets, index 0 to 27, built by SortStuff; bucket j holds every prefab whose
	/// level range includes j.
	/// </summary>
	private List<List<GameObject>> listoflists = new List<List<GameObject>>();
	private List<List<GameObject>> listofweapons = new List<List<GameObject>>();
	private List<List<GameObject>> listofmonsters = new List<List<GameObject>>();
	private List<List<GameObject>> listofnonmonsters = new List<List<GameObject>>();
	private List<List<GameObject>> listofsmallmonsters = new List<List<GameObject>>();
	private List<List<GameObject>> listofbossmonsters = new List<List<GameObject>>();
	
	public GameObject orb;
	
	public bool CConfig = false;
	
	public Resolution[] RES;
	public int wres;
	public int hres;
	public int resindex;
	public bool fullscreen = false;
	
	public bool Playing = false;
	public bool Paused = false;

	//atlas
	public Material atlas;

	//multipliers//
	public float roundy = 10;
	
	public GameObject coin;
	public GameObject coinsmall;
	public GameObject gem;

	//physics attacks//
	public SortedList<int, Attack> phylistIn = new SortedList<int,Attack>();
	public SortedList<int, Attack> phylistOut = new SortedList<int,Attack>();
	private int phyindex = 0;
	public int phycount = 0;
	
	public GameObject Damage;

	public GameObject FloorSwitch;
	
	//colliders//
	private List<Aggros> aggrolist = new List<Aggros>();

    public float lastcoin = 0;
    public float lastxp = 0;
	/// <summary>
	/// On a macOS player that is fullscreen, the stored and applied mode is switched to windowed
	/// before quitting, so the next launch reads fullscreen as 0.
	/// </summary>
	public void OnApplicationQuit(){
		Inst = null;
		if(Application.platform == RuntimePlatform.OSXPlayer){
			if(fullscreen){
				fullscreen = false;
				SaveRes();
				SetRes();
			}
		}
	}

	/// <summary>
	/// Startup order matters here: LoadConfig and Inst are set first, PotionColor must exist before
	/// ShufflePotionColor adds to it, and SortStuff runs before floors are built.
	/// </summary>
	void Start () {
		thecamotron = Camera.main.transform.parent.GetComponent<CamOTron>();
		cam = Camera.main.transform.parent.gameObject;
		// An existing "Session" object means the scene was re-entered rather than loaded fresh.
		if(GameObject.Find("Session") != null){
			firstload = false;
		}
		Debug.Log ("Starting Kami");
		Paused = true;
		//load all preferences
		LoadConfig ();
		Inst = this;
        PotionColor = new SortedList<string, Potion>();
        ShufflePotionColor();
		SortStuff ();
		Debug.Log ("GonamakeDungeon");
		// Builds floors StartingFloor to 27 in order. LastStairs carries each floor's down stairs
		// into the next floor's up stairs, so this order must be kept.
		Floors = new List<GameObject>();
		//Create all floors
		for(int i=StartingFloor;i<28;i++){
			Floor = i;
			GameObject newfloor = MakeDungeon();
			newfloor.name = "Floor"+i;
			newfloor.SetActive(false);
			Floors.Add(newfloor);
			CurrentRoomOffset = 0;
		}
		Floor = 0;
		// On a fresh load a Session is created from the prefab; otherwise the camera is sent
		// "Menu".
		if(GameObject.Find("Session") == null){
			GameObject newsession = Instantiate(SessionObj,transform.position,transform.rotation) as GameObject;
			newsession.name = "Session";
		}else{
			Kami.Inst.cam.SendMessage("Menu");
			Debug.Log("Go to Tavern");
		}
	}
	/// <summary>
	/// Deactivates the current floor, if any, and activates floor F. Values below StartingFloor,
	/// such as 0, leave no generated floor active. Example: with StartingFloor 1, F = 3 activates
	/// Floors[2], named "Floor3".
	/// </summary>
	public void ChangeFloor(int F){
		Debug.Log ("Changeing Floor: "+F);
		if(Floor > 0){
			Floors[Floor - StartingFloor].SetActive(false);
		}
		Floor = F;
		if(Floor-StartingFloor >= 0){
			Floors[Floor - StartingFloor].SetActive(true);
		}
	}
	/// <summary>
	/// Picks any entry of the palette and forces full opacity; the same pattern is used for hair
	/// and skin below.
	/// </summary>
	public Color RandomShirtColor(){
		Color c = ShirtColors[Random.Range(0,ShirtColors.Length)];
		c.a = 1;
		return c;
	}
	public Color RandomHairColor(){
		Color c = HairColors[Random.Range(0,HairColors.Length)];
		c.a = 1;
		return c;
	}
	public Color RandomSkinColor(){
		Color c = SkinColors[Random.Range(0,SkinColors.Length)];
		c.a = 1;
		return c;
	}
	/// <summary>
	/// Base damage is str + dmg. A crit happens when the attacker's roll from 0 to 2*spd-1, minus
	/// the defender's roll from 0 to spd-1, exceeds 0.8 of the defender's spd; it adds 20%. The
	/// defence share is then subtracted and the result truncated. Example: str 5, dmg 5 gives 10, a
	/// crit makes 12, def 25 removes 3, so the result is 9.
	/// </summary>
	public int CalculateDmg(Stats atk,Stats def, GameObject defguy){
		double num = 1;
		//chance for em to evade
		int evade = Random.Range(0,atk.spd*2) - Random.Range(0,def.spd);
		//transgress!
		num = atk.str+atk.dmg;
		//critical strike!
		if(evade > def.spd * 0.8){
			// The defender is told about the crit before its damage is finalised.
			defguy.SendMessage("Crit");
			num += (num * 0.2);
		}
		num -= CalculateDefence (num,def);
		return (int)num;
	}
	/// <summary>
	/// Returns the part of the hit that defence absorbs: def percent of hurt, with def capped at
	/// 100, so a def of 100 or more cancels the whole hit.
	/// </summary>
	public double CalculateDefence(double hurt,Stats def){
		double num = (System.Math.Min(def.def,100)/100d)*hurt;
		return num;
	}
    /// <summary>
    /// A colour and display name handed out to one potion key.
    /// </summary>
    public struct Potion{
        public Color color;
        public string name;
    }
    /// <summary>
    /// Pairs PotionColors[i] with PotionNames[i], then gives each Potions key a different random
    /// pair by drawing without replacement. PotionNames needs at least as many entries as
    /// PotionColors, and PotionColors at least as many as Potions. SortedList.Add throws on a
    /// repeated key, so Potions must not repeat and this must run only once per PotionColor.
    /// </summary>
    public void ShufflePotionColor(){
        List<Potion> pots = new List<Potion>();
        int i = 0;
        foreach(Color c in PotionColors){
            Potion p;
            p.color = c;
            p.name = PotionNames[i];
            pots.Add(p);
            i++;
        }
        foreach(string key in Potions){
            int o = Random.Range(0,pots.Count);
            Potion p = pots[o];
            pots.RemoveAt(o);
            p.color.a = 1;
            PotionColor.Add(key,p);
        }
    }
	public void timespeed(float t){
		targettime = t;
	}
	/// <summary>
	/// True when g's transform is at or under the room the camera rig currently reports as
	/// ThisRoom.
	/// </summary>
	public bool intheroom(GameObject g){
		return g.transform.IsChildOf(thecamotron.ThisRoom.transform);
	}
	
	private float targettime = 1;
	/// <summary>
	/// lastcoin and lastxp grow by elapsed seconds every frame.
	/// </summary>
	void Update () {
        lastcoin += Time.deltaTime;
        lastxp += Time.deltaTime;
        if(cInput.GetButtonDown("Screenshot")){
            // File time makes each screenshot name unique; the path is relative, one level above
            // the working directory.
            Application.CaptureScreenshot("../LoDSS"+System.DateTime.Now.ToFileTime()+".png");
        }
	}
	void SortContent (){

	}
	//the internet helped me here. Thank you.
	GameObject MakeDungeon(){
		// Builds one floor. It makes the rooms, chains them in creation order so each room is
		// reachable, pairs the remaining doors between random rooms, and gives any leftover door a
		// new dead-end or NPC room. It returns the inactive floor root.
		TheseRooms.Clear();
		GameObject TheDungeon = new GameObject();
		int numRooms = Random.Range(RoomMin,RoomMax);
		int dostairsup,dostairsdown,doorOofdeathnosave;
		// Three distinct room indices: up stairs, down stairs, and type 3, which is the orbital
		// platform on floor 26. Fewer than 3 rooms yields an empty list and the indexing below
		// throws.
		List<int> stairrooms = RandomNR(numRooms,3);
		dostairsup = stairrooms[0];
		dostairsdown = stairrooms[1];
		doorOofdeathnosave = stairrooms[2];
		GameObject lastroom = null;
		for(int i=0;i<numRooms;i++){
			int dostairs = 0;
			if(dostairsup == i){
				dostairs = 1;
			}else if(dostairsdown == i){
				dostairs = 2;
			}else if(doorOofdeathnosave == i){
				dostairs = 3;
			}
			GameObject ThisRoom = MakeARoom(dostairs);
			ThisRoom.SetActive(false);
			ThisRoom.transform.parent = TheDungeon.transform;
		}
		// This floor's down stairs become the link target for the next floor's up stairs.
		LastStairs = ThisFloorStairs;
		// Links room i to room i+1 through one random door of each, which guarantees a path
		// through every room. Middle rooms give up two doors here.
		for(int i=0;i<TheseRooms.Count-1;i++){
			int NextRoomDoor = Random.Range(0,TheseRooms[i].Doors.Count);
			Doordata TempDoor1 = TheseRooms[i].Doors[NextRoomDoor];
			TheseRooms[i].Doors.RemoveAt(NextRoomDoor);
			NextRoomDoor = Random.Range(0,TheseRooms[i+1].Doors.Count);
			Doordata TempDoor2 = TheseRooms[i+1].Doors[NextRoomDoor];
			TheseRooms[i+1].Doors.RemoveAt(NextRoomDoor);
			TempDoor1.TheDoor.GetComponent<Doors>().OtherDoor = TempDoor2.TheDoor;
			TempDoor2.TheDoor.GetComponent<Doors>().OtherDoor = TempDoor1.TheDoor;
		}
		// Rooms whose doors were all used by the chain drop out before random pairing.
		List<Roomdata> RemoveThese = new List<Roomdata>();
		foreach(Roomdata Rm in TheseRooms){
			if(Rm.Doors.Count == 0){
				RemoveThese.Add(Rm);
			}
		}
		foreach(Roomdata Rm in RemoveThese){
			TheseRooms.Remove(Rm);
		}
		int startingindx = 0;
		// Takes rooms from the front and pairs each of their open doors with a door in another
		// listed room. A room leaves the list once its doors run out.
		while(TheseRooms.Count > 0) {
			Roomdata ThisRoom = TheseRooms[0];
			TheseRooms.RemoveAt(0);
			//I apologize for the dumb while loop inside a while loop
			//very brutal way of dealing with this issue, but one that does actually work
			int lcnt = 0;
			while(ThisRoom.Doors.Count > 0){
				Doordata TempDoor1 = ThisRoom.Doors[0];
				ThisRoom.Doors.RemoveAt(0);
				if(TheseRooms.Count > 0){
					// Random.Range(1, Count) - 1 gives 0 to Count-2, or 0 when Count is 1.
					// Example: Count 3 picks index 0 or 1. The door index below is chosen the same
					// way.
					int NextRoomList = Random.Range(1,TheseRooms.Count)-1;
					Roomdata ThatRoom = TheseRooms[NextRoomList];
					int NextRoomDoor = Random.Range(1,ThatRoom.Doors.Count)-1;
					Doordata TempDoor2 = ThatRoom.Doors[NextRoomDoor];
					ThatRoom.Doors.RemoveAt(NextRoomDoor);
					// A partner room that has no doors left is removed so it is never chosen
					// again.
					if(ThatRoom.Doors.Count == 0){
						TheseRooms.RemoveAt(NextRoomList);
					}
					TempDoor1.TheDoor.GetComponent<Doors>().OtherDoor = TempDoor2.TheDoor;
					TempDoor2.TheDoor.GetComponent<Doors>().OtherDoor = TempDoor1.TheDoor;
				}else{
						// No room is left to pair with, so a new one-door room is made and linked
						// to this door. Below floor 10, rolls 11 to 49 of 0 to 49 (39 in 50) give
						// a dead end and the rest give an NPC room.
						GameObject newtempdoor = null;
						GameObject newroom;
						if(Floor < 10){
							if(Random.Range(0,50) > 10){
								newroom = MakeADeadEnd(ref newtempdoor);
							}else{
								newroom = MakeANPCRoom(ref newtempdoor);
							}
						}else{
							newroom = MakeADeadEnd(ref newtempdoor);
						}
						newroom.SetActive(false);
						newroom.transform.parent = TheDungeon.transform;
						TempDoor1.TheDoor.GetComponent<Doors>().OtherDoor = newtempdoor;
						newtempdoor.GetComponent<Doors>().OtherDoor = TempDoor1.TheDoor;
				}
				lcnt++;
			}
			startingindx++;
		}
		return TheDungeon;
	}
	void MakeCorridor(){
	
	}

	/// <summary>
	/// Builds one room as a row of tiles between a left and a right cap, registers its Roomdata in
	/// TheseRooms, and places stairs according to dostairs: 0 none, 1 up, 2 down or treasure, 3
	/// orbital platform.
	/// </summary>
	GameObject MakeARoom(int dostairs){
		Roomdata nrdat;
		nrdat = new Roomdata();
		nrdat.Doors = new List<Doordata>();
		// Roomdata is a struct, but its Doors list is a reference, so doors added to nrdat.Doors
		// below are visible through the copy stored in TheseRooms.
		TheseRooms.Add (nrdat);
		
		GameObject Room = new GameObject();
		Room.name = "Room";
		Room.AddComponent<RoomSpawner>();
		int tempsize = Random.Range(minRoomSize,maxRoomSize);
		// Door count is drawn with an exclusive upper bound; for example, tempsize 6 gives
		// Random.Range(2, 3), which is 2.
		int numdoors = Random.Range(2,tempsize/2);
		List<int> LocOfDoors = RandomNR(tempsize,(numdoors));
		
		int layofstairs = -1;
		if(dostairs != 0){
			// The stair slot is drawn only from slots not taken by doors.
			layofstairs = RandomButNotThese(LocOfDoors,tempsize,1)[0];
		}
		GameObject temptile;
		// Each room starts at x = 0, raised by CurrentRoomOffset and pushed back by four times
		// that in z.
		workingoffset = new Vector3(0,CurrentRoomOffset,CurrentRoomOffset*4);
		temptile = Instantiate (RoomCapsLeft[Random.Range (0, RoomCapsLeft.Length)],workingoffset, transform.rotation) as GameObject;
		temptile.transform.parent = Room.transform;
		// Every tile is placed at the previous tile's "1End" child, so tiles join end to end.
		workingoffset = temptile.transform.FindChild("1End").position;
		for(int j=0;j<tempsize;j++){
			if(layofstairs == j){
				if(dostairs == 1){
					//Stairs Up
					temptile = Instantiate (StairsUp[Random.Range (0, StairsUp.Length)],workingoffset, transform.rotation) as GameObject;
					// Up stairs link both ways to the previous floor's down stairs. On the
					// starting floor, with no such link, they pair with TavernDoor instead.
					GameObject ThisGuy = temptile.transform.Find("StairsUp").gameObject;
					if(LastStairs != null && Floor != 1){
						ThisGuy.GetComponent<Stairs>().OtherDoor = LastStairs;
						LastStairs.GetComponent<Stairs>().OtherDoor = ThisGuy;
					}else if(Floor == StartingFloor){
						ThisGuy.GetComponent<Stairs>().OtherDoor = TavernDoor;
						TavernDoor.GetComponent<Stairs>().OtherDoor = ThisGuy;
					}
				}else if(dostairs == 2){
					// On floor 26 the down-stairs slot holds the treasure, so no ThisFloorStairs
					// is recorded from this slot.
					if(Floor == 26){
						temptile = Instantiate (TREASURE,workingoffset, transform.rotation) as GameObject;
						temptile.name = "Treasure";
					}else{
						temptile = Instantiate (StairsDown[Random.Range (0, StairsDown.Length)],workingoffset, transform.rotation) as GameObject;
						ThisFloorStairs = temptile.transform.Find("StairsDown").gameObject;
					}
				}else if(Floor == 26){
					temptile = Instantiate (orbitalplatform,workingoffset, transform.rotation) as GameObject;
					ThisFloorStairs = temptile.transform.Find("StairsDown").gameObject;
				}
			}else if(LocOfDoors.Contains(j)){
				// Door slots can be secret doors, and the odds rise with Floor through
				// RollForSpecial. The door's "Door" child is recorded for wiring.
				if(RollForSpecial()){
					temptile = Instantiate (SecretDoors[Random.Range (0, SecretDoors.Length)],workingoffset, transform.rotation) as GameObject;
				}else{
					temptile = Instantiate (Doors[Random.Range (0, Doors.Length)],workingoffset, transform.rotation) as GameObject;
				}
				Doordata ad;
				ad = new Doordata();
				ad.TheDoor = temptile.transform.FindChild("Door").gameObject;
				nrdat.Doors.Add (ad);
			}else{
				// Plain slots use special tiles with the same floor-scaled odds.
				if(RollForSpecial()){
					temptile = Instantiate (TilesSpecial[Random.Range (0, TilesSpecial.Length)],workingoffset, transform.rotation) as GameObject;
				}else{
					temptile = Instantiate (Tiles[Random.Range (0, Tiles.Length)],workingoffset, transform.rotation) as GameObject;
				}
			}
			workingoffset = temptile.transform.FindChild("1End").position;
			temptile.transform.parent = Room.transform;
		}
		// Deeper floors are more often left unlit. The first roll succeeds when a value from 0 to
		// 104 is at most Floor*1.5, which on floor 10 is about 15 in 104.
		if(!RollForRange(4,1.5f)){
			// On a lit room, a second floor-scaled roll from 0 to 52 chooses between the two light
			// spawners.
			if(!RollForRange(2,1.5f)){
				SpawnLights(Room,workingoffset);
			}else{
				SpawnUnderLights(Room,workingoffset);
			}
		}
		temptile = Instantiate (RoomCapsRight[Random.Range (0, RoomCapsRight.Length)],workingoffset, transform.rotation) as GameObject;
		temptile.transform.parent = Room.transform;
		// Moves the next room up and back so rooms never overlap.
		CurrentRoomOffset += RoomOffset;
		return Room;
	}
	/// <summary>
	/// Places lights along the room from x = a random start up to the room's end x plus
	/// MinLightDist, spaced by random gaps. It alternates between overhead lights, 2 to 4 units
	/// above with shadows, and lights from the underlight palette below the floor. Example: end x
	/// 30 and gaps of 10 to 20 give lights until offs reaches 40, usually two.
	/// </summary>
	void SpawnLights(GameObject Room,Vector3 offset){
		float offs = Random.Range(MinLightDist,MaxLightDist);
		// offset is the right end of the last tile, and rooms start at x = 0, so offset.x is
		// roughly the room length.
		while(offs < (offset.x + MinLightDist)){
			Vector3 lightloc;
			lightloc.x = offs;
			lightloc.z = offset.z - 3;
			Color c; 
			float l;
			if(lightswitch){
				l = Random.Range(1,lightintensitymax);
				lightloc.y = Random.Range (2f,4f) + offset.y;
				c = lightcolors[Random.Range(0,lightcolors.Length)];
			}else{
				l = Random.Range(1,lightintensitymax);
				lightloc.y = Random.Range (-3f,-5f) + offset.y;
				c = underlightcolors[Random.Range(0,underlightcolors.Length)];
			}
			GameObject templight = Instantiate(LightObj,lightloc,transform.rotation) as GameObject;
			if(lightswitch){
				templight.light.shadows = LightShadows.Hard;
				templight.light.shadowStrength = 0.4f;
			}
			templight.transform.parent = Room.transform;
			templight.light.intensity = l;
			templight.light.color = c;
			// Flips the shared alternation, so the next light, even one in another room, uses the
			// other kind.
			lightswitch = !lightswitch;
			offs += Random.Range(MinLightDist,MaxLightDist);
		}
	}
	/// <summary>
	/// Runs the same placement steps as SpawnLights, sharing the lightswitch alternation.
	/// </summary>
	void SpawnUnderLights(GameObject Room,Vector3 offset){
		float offs = Random.Range(MinLightDist,MaxLightDist);
		while(offs < (offset.x + MinLightDist)){
			Vector3 lightloc;
			lightloc.x = offs;
			lightloc.z = offset.z - 3;
			Color c; 
			float l;
			if(lightswitch){
				l = Random.Range(1,lightintensitymax);
				lightloc.y = Random.Range (2f,4f) + offset.y;
				c = lightcolors[Random.Range(0,lightcolors.Length)];
			}else{
				l = Random.Range(1,lightintensitymax);
				lightloc.y = Random.Range (-3f,-5f) + offset.y;
				c = underlightcolors[Random.Range(0,underlightcolors.Length)];
			}
			GameObject templight = Instantiate(LightObj,lightloc,transform.rotation) as GameObject;
			if(lightswitch){
				templight.light.shadows = LightShadows.Hard;
				templight.light.shadowStrength = 0.4f;
			}
			templight.transform.parent = Room.transform;
			templight.light.intensity = l;
			templight.light.color = c;
			lightswitch = !lightswitch;
			offs += Random.Range(MinLightDist,MaxLightDist);
		}
	
	}
	//this returns a room with one door in it.
	GameObject MakeADeadEnd(ref GameObject Door){
		// Door starts as a new empty GameObject so the ref is never null. It is destroyed and
		// replaced by the real door child when the door tile is placed.
		Door = new GameObject();
		// Builds a room with exactly one door, used to close off an unpaired door. It has no
		// stairs, and its lights skip whenever a roll from 0 to 208 is at most Floor*1.5.
		GameObject Room = new GameObject();
		Room.name = "Room";
		Room.AddComponent<RoomSpawner>();
		int tempsize = Random.Range(minRoomSize,maxRoomSize);
		int numdoors = Random.Range(2,tempsize/2);
		// Only one slot becomes a door, so the room has a single way in.
		List<int> LocOfDoors = RandomNR(tempsize,1);
		GameObject temptile;
		workingoffset = new Vector3(0,CurrentRoomOffset,CurrentRoomOffset*4);
		temptile = Instantiate (RoomCapsLeft[Random.Range (0, RoomCapsLeft.Length)],workingoffset, transform.rotation) as GameObject;
		temptile.transform.parent = Room.transform;
		workingoffset = temptile.transform.FindChild("1End").position;
		for(int j=0;j<tempsize;j++){
			if(LocOfDoors.Contains(j)){
				if(RollForSpecial()){
					temptile = Instantiate (SecretDoors[Random.Range (0, SecretDoors.Length)],workingoffset, transform.rotation) as GameObject;
				}else{
					temptile = Instantiate (Doors[Random.Range (0, Doors.Length)],workingoffset, transform.rotation) as GameObject;
				}
				Destroy(Door);
				Door = temptile.transform.FindChild("Door").gameObject;
			}else if(RollForSpecial()){
				temptile = Instantiate (TilesSpecial[Random.Range (0, TilesSpecial.Length)],workingoffset, transform.rotation) as GameObject;
			}else{
				temptile = Instantiate (Tiles[Random.Range (0, Tiles.Length)],workingoffset, transform.rotation) as GameObject;
			}
			workingoffset = temptile.transform.FindChild("1End").position;
			temptile.transform.parent = Room.transform;
		}
		if(!RollForRange(8,1.5f)){
			SpawnUnderLights(Room,workingoffset);
		}
		temptile = Instantiate (RoomCapsRight[Random.Range (0, RoomCapsRight.Length)],workingoffset, transform.rotation) as GameObject;
		temptile.transform.parent = Room.transform;
		CurrentRoomOffset += RoomOffset;
		return Room;
	}

	/// <summary>
	/// Builds a two-slot room holding one plain door and one NPC tile, in random order. It uses the
	/// same lighting roll as a dead end.
	/// </summary>
	GameObject MakeANPCRoom(ref GameObject Door){
		Door = new GameObject();
		GameObject Room = new GameObject();
		Room.name = "Room";
		Room.AddComponent<RoomSpawner>();
		int tempsize = 2;
		int numdoors = Random.Range(2,tempsize/2);
		List<int> LocOfDoors = RandomNR(tempsize,1);
		GameObject temptile;
		workingoffset = new Vector3(0,CurrentRoomOffset,CurrentRoomOffset*4);
		temptile = Instantiate (RoomCapsLeft[Random.Range (0, RoomCapsLeft.Length)],workingoffset, transform.rotation) as GameObject;
		temptile.transform.parent = Room.transform;
		workingoffset = temptile.transform.FindChild("1End").position;
		for(int j=0;j<tempsize;j++){
			if(LocOfDoors.Contains(j)){
				temptile = Instantiate (Doors[Random.Range (0, Doors.Length)],workingoffset, transform.rotation) as GameObject;
				Destroy(Door);
				Door = temptile.transform.FindChild("Door").gameObject;
			}else{
				temptile = Instantiate (NPCRoom[Random.Range (0, NPCRoom.Length)],workingoffset, transform.rotation) as GameObject;
				Debug.Log ("Made a NPC Room: "+temptile.name);
			}
			workingoffset = temptile.transform.FindChild("1End").position;
			temptile.transform.parent = Room.transform;
		}
		if(!RollForRange(8,1.5f)){
			SpawnUnderLights(Room,workingoffset);
		}
		temptile = Instantiate (RoomCapsRight[Random.Range (0, RoomCapsRight.Length)],workingoffset, transform.rotation) as GameObject;
		temptile.transform.parent = Room.transform;
		CurrentRoomOffset += RoomOffset;
		return Room;
	}


	/// <summary>
	/// Floor-scaled coin flip: a value from 0 to 52 at most equal to Floor. On floor 13 that is
	/// about 1 in 4.
	/// </summary>
	bool RollForSpecial(){
		return RollForRange(2,1);
	}
	/// <summary>
	/// Draws a float uniformly from 0 to 26*randmult and succeeds when it is at most
	/// Floor*checkmult. Example: randmult 4, checkmult 1.5, floor 20 gives 30 out of 104, about
	/// 29%. Once Floor*checkmult reaches 26*randmult, it always succeeds.
	/// </summary>
	bool RollForRange(float randmult, float checkmult){
		bool d = false;
		float rand = Random.Range(0,26*randmult);
		if(rand <= Floor*checkmult){
			d = true;
		}else{
			d = false;
		}
		return d;
	}
	/// <summary>
	/// Returns amt distinct values from 0 to range-1 by drawing from a shrinking pool. If amt
	/// exceeds range, it logs and returns an empty list.
	/// </summary>
	List<int> RandomNR(int range, int amt){
		List<int> r = new List<int>();
		if(range >= amt){
			List<int> check = new List<int>();
			for(int i=0;i<range;i++){
				check.Add (i);
			}
			for(int i=0;i<amt;i++){
				int a = Random.Range(0,check.Count);
				r.Add(check[a]);
				check.RemoveAt(a);
			}
		}else{
			Debug.Log ("bad amt");
		}
		return r;
	}
	/// <summary>
	/// Like RandomNR, but values listed in no are left out of the pool. At least amt values must
	/// remain after exclusion, or check is indexed while empty.
	/// </summary>
	List<int> RandomButNotThese(List<int> no,int range, int amt){
		List<int> r = new List<int>();
		if(range >= amt){
			List<int> check = new List<int>();
			for(int i=0;i<range;i++){
				if(!no.Contains(i)){
					check.Add (i);
				}
			}
			for(int i=0;i<amt;i++){
				int a = Random.Range(0,check.Count);
				r.Add(check[a]);
				check.RemoveAt(a);
			}
		}else{
			Debug.Log ("bad amt");
		}
		return r;
	}
	/// <summary>
	/// Builds 28 buckets, floors 0 to 27, for each category and files each prefab into them using
	/// its level component. Must run before any Get* spawn query.
	/// </summary>
	void SortStuff(){
		Debug.Log ("Sorting Stuff");
		for(int i=1;i<29;i++){
			List<GameObject> toadd = new List<GameObject>();
			listoflists.Add(toadd);
			List<GameObject> toadd2 = new List<GameObject>();
			listofweapons.Add(toadd2);
			List<GameObject> toadd3 = new List<GameObject>();
			listofmonsters.Add(toadd3);
			List<GameObject> toadd4 = new List<GameObject>();
			listofnonmonsters.Add(toadd4);
			List<GameObject> toadd5 = new List<GameObject>();
			listofsmallmonsters.Add(toadd5);
			List<GameObject> toadd6 = new List<GameObject>();
			listofbossmonsters.Add(toadd6);
		}
		//sort items
		foreach(GameObject go in items){
			int max = go.GetComponent<level>().Max;
			int min = go.GetComponent<level>().Min;
			int j = 0;
			foreach(List<GameObject> inner in listoflists){
				// Example: Min 3 and Max 5 puts the prefab in buckets 3, 4 and 5.
				if(j <= max && j >= min){
					inner.Add (go);
				}
				j++;
			}
		}
		//sort weapons
		foreach(GameObject go in weapons){
			int max = go.GetComponent<level>().Max;
			int min = go.GetComponent<level>().Min;
			int j = 0;
			foreach(List<GameObject> inner in listofweapons){
				if(j <= max && j >= min){
					inner.Add (go);
				}
				j++;
			}
		}
		//sort monsters
		foreach(GameObject go in monsters){
			int max = go.GetComponent<level>().Max;
			int min = go.GetComponent<level>().Min;
			int j = 0;
			foreach(List<GameObject> inner in listofmonsters){
				if(min <= j && max >= j){
					inner.Add (go);
				}
				j++;
			}
		}
		//sort nonmonsters
		foreach(GameObject go in nonmonsters){
			int max = go.GetComponent<level>().Max;
			int min = go.GetComponent<level>().Min;
			int j = 0;
			foreach(List<GameObject> inner in listofnonmonsters){
				if(min <= j && max >= j){
					inner.Add (go);
				}
				j++;
			}
		}
		//sort small monsters
		foreach(GameObject go in smallmonsters){
			int max = go.GetComponent<level>().Max;
			int min = go.GetComponent<level>().Min;
			int j = 0;
			foreach(List<GameObject> inner in listofsmallmonsters){
				if(min <= j && max >= j){
					inner.Add (go);
				}
				j++;
			}
		}
		//sort boss monsters
		foreach(GameObject go in bosses){
			// Bosses go only into the single bucket matching their Lev.
			int lev = go.GetComponent<level>().Lev;
			int j = 0;
			foreach(List<GameObject> inner in listofbossmonsters){
				if(j == lev){
					inner.Add (go);
				}
				j++;
			}
		}
		
	}
	/// <summary>
	/// Returns any monster prefab regardless of floor.
	/// </summary>
	public GameObject GetAnyMonster(){
		return monsters[Random.Range(0,monsters.Length)];
	}
	public GameObject GetTitleMonster(){
		return Title[Random.Range(0,Title.Length)];
	}
	/// <summary>
	/// Picks a small monster from a random floor bucket below the current one, from 0 to Floor-1.
	/// Returns null when that bucket is empty.
	/// </summary>
	public GameObject GetDoorSpawn(){
		GameObject g = null;
		int f = Random.Range(0,Floor);
		if(listofsmallmonsters.Count > f){
			if(listofsmallmonsters[f].Count > 0){
				g = listofsmallmonsters[f][Random.Range(0,listofsmallmonsters[f].Count)];
			}else{
				Debug.Log ("Nothing in that list");
			}
		}else{
			Debug.Log ("that list doesnt exist");
		}
		return g;
	}
	/// <summary>
	/// Rolls 0 to 199 against Floor's buckets. 0-1 is rare (any monster, item or weapon, one third
	/// each); 2-5 gives nothing; 6-8 a floor item; 9 a floor weapon; 10-19 a potion; 20-99 a
	/// non-monster; 100-199 a monster. Needs Floor between 1 and 28.
	/// </summary>
	public GameObject GetSpawnBig(){
		GameObject g = null;
		if(listoflists.Count >= Floor && Floor > 0){
			int temprand = Random.Range(0,200);
			//much bigger chance to spawn an item! 
			if(temprand < 2){
				Debug.Log ("RARE");
				temprand = Random.Range(0,3);
				if(temprand == 1){
					g = GetAnyMonster();
				}else if(temprand == 0){
					g = items[Random.Range(0,items.Length)];
				}else{
					g = weapons[Random.Range(0,weapons.Length)];
				}
			}else if(temprand < 6){
			}else if(temprand < 9){
				g = listoflists[Floor][Random.Range(0,listoflists[Floor].Count)];
			}else if(temprand < 10){
				g = listofweapons[Floor][Random.Range(0,listofweapons[Floor].Count)];
			}else if(temprand < 20){
				g = potionz[Random.Range(0,potionz.Length)];
			}else if(temprand < 100){
				if(listofnonmonsters.Count > Floor){
					if(listofnonmonsters[Floor].Count > 0){
						g = listofnonmonsters[Floor][Random.Range(0,listofnonmonsters[Floor].Count)];
					}else{
						Debug.Log ("Nothing in that list");
					}
				}else{
					Debug.Log ("that list doesnt exist");
				}
			}else{
				bool spawnanyway = true;
				// One chance in ten (amt 5) of a boss when the floor has any; otherwise an
				// ordinary floor monster.
				int amt = Random.Range(0,10);
				if(amt == 5 && listofbossmonsters[Floor].Count > 0){
					g = listofbossmonsters[Floor][Random.Range(0,listofbossmonsters[Floor].Count)];
					Debug.Log ("Spawned a Boss");
					spawnanyway = false;
				}	
				if(spawnanyway){
					if(listofmonsters.Count > Floor){
						if(listofmonsters[Floor].Count > 0){
							g = listofmonsters[Floor][Random.Range(0,listofmonsters[Floor].Count)];
						}
					}
				}
			}
		}else{
			Debug.Log ("Bad Floor: "+Floor);
		}
		return g;
	}

	/// <summary>
	/// Same roll table as GetSpawnBig, but with no boss chance in the 100-199 band. It logs
	/// whenever the result is null.
	/// </summary>
	public GameObject GetSpawn(){
		GameObject g = null;
		if(listoflists.Count >= Floor && Floor > 0){
			int temprand = Random.Range(0,200);
			//much bigger chance to spawn an item! 
			if(temprand < 2){
				Debug.Log ("RARE");
				temprand = Random.Range(0,3);
				if(temprand == 1){
					g = GetAnyMonster();
				}else if(temprand == 0){
					g = items[Random.Range(0,items.Length)];
				}else{
					g = weapons[Random.Range(0,weapons.Length)];
				}
			}else if(temprand < 6){
			}else if(temprand < 9){
				g = listoflists[Floor][Random.Range(0,listoflists[Floor].Count)];
			}else if(temprand < 10){
				g = listofweapons[Floor][Random.Range(0,listofweapons[Floor].Count)];
			}else if(temprand < 20){
				g = potionz[Random.Range(0,potionz.Length)];
			}else if(temprand < 100){
				if(listofnonmonsters.Count > Floor){
					if(listofnonmonsters[Floor].Count > 0){
						g = listofnonmonsters[Floor][Random.Range(0,listofnonmonsters[Floor].Count)];
					}else{
						Debug.Log ("Nothing in that list");
					}
				}else{
					Debug.Log ("that list doesnt exist");
				}
			}else{
				bool a = true;
				if(a){
					if(listofmonsters.Count > Floor){
						if(listofmonsters[Floor].Count > 0){
							g = listofmonsters[Floor][Random.Range(0,listofmonsters[Floor].Count)];
						}else{
							Debug.Log ("Nothing in that list");
						}
					}else{
						Debug.Log ("that list doesnt exist");
					}
				}
			}
		}else{
			Debug.Log ("Bad Floor: "+Floor);
		}
		if(g == null){
			Debug.Log ("Null Spawn");
		}
		return g;
	}
	/// <summary>
	/// Half the time returns any monster, otherwise null.
	/// </summary>
	public GameObject GetSecondSpawn(){
		GameObject g = null;
		int temprand = Random.Range(0,200);
		if(temprand >= 100){
			g = GetAnyMonster();
		}
		if(g == null){
			Debug.Log ("Null Spawn");
		}
		return g;
	}
	/// <summary>
	/// Item-only table on 0 to 99: 0-1 rare item or weapon; 2-8 floor item; 9-19 floor weapon;
	/// 20-59 potion; 60-99 a non-monster from a random lower floor bucket.
	/// </summary>
	public GameObject GetItem(){
		GameObject g = null;
		if(listoflists.Count >= Floor && Floor > 0){
			int temprand = Random.Range(0,100);
			//much bigger chance to spawn an item! 
			if(temprand < 2){
				Debug.Log ("RARE");
				temprand = Random.Range(0,2);
				if(temprand == 1){
					g = items[Random.Range(0,items.Length)];
				}else{
					g = weapons[Random.Range(0,weapons.Length)];
				}
			}else if(temprand < 9){
				g = listoflists[Floor][Random.Range(0,listoflists[Floor].Count)];
			}else if(temprand < 20){
				g = listofweapons[Floor][Random.Range(0,listofweapons[Floor].Count)];
			}else if(temprand < 60){
				g = potionz[Random.Range(0,potionz.Length)];
			}else if(temprand < 100){
				int downrand = Random.Range(0,Floor);
				if(listofnonmonsters.Count > downrand){
					if(listofnonmonsters[downrand].Count > 0){
						g = listofnonmonsters[downrand][Random.Range(0,listofnonmonsters[downrand].Count)];
					}else{
						Debug.Log ("Nothing in that list");
					}
				}else{
					Debug.Log ("that list doesnt exist");
				}
			}
		}else{
			Debug.Log ("Bad Floor: "+Floor);
		}
		return g;
	}
	
	/// <summary>
	/// Returns an integer from 1 to 51, upper bound exclusive.
	/// </summary>
	private int RollForNum(){
		int i = Random.Range(1,52);
		return i;
	}
	
	/// <summary>
	/// Applies stored preferences. Defaults are noise, bloom, bump and music on, vsync 1, and
	/// windowed.
	/// </summary>
	private void LoadConfig(){
		Debug.Log("Loading Resolution settings");
		RES = Screen.resolutions;
		int i = 0;
		// Records the index of the list entry matching the current screen size; if none matches,
		// resindex keeps its value.
		foreach(Resolution r in RES){
			if(r.width == Screen.width && r.height == Screen.height){
				resindex = i;
			}
			i++;
		}
		// The preference can only turn fullscreen on here, never off.
		if(PlayerPrefs.GetInt("fullscreen", 0) == 1){
			fullscreen = true;
		}

		// Below 800 pixels wide the atlas uses bilinear filtering; otherwise it uses point
		// filtering. SetRes applies the same rule.
		if(Screen.width < 800){
			atlas.mainTexture.filterMode = FilterMode.Bilinear;
		}else{
			atlas.mainTexture.filterMode = FilterMode.Point;
		}
		Debug.Log("Loading Effect Settings");
		//NoiseEffect and bloom! load from prefrences
		Camera.main.GetComponent<NoiseAndGrain>().enabled = (PlayerPrefs.GetInt("noise", 1) == 1);
		// Stored ints are treated as on only when equal to 1.
		Camera.main.GetComponent<BloomAndLensFlares>().enabled = (PlayerPrefs.GetInt("bloom", 1) == 1);
		//VSync
		QualitySettings.vSyncCount = PlayerPrefs.GetInt("vsync",1);
		// The bump preference selects deferred lighting when on and vertex-lit rendering when off.
		bool normalmapbool = (PlayerPrefs.GetInt("bump", 1) == 1);
		if(PlayerPrefs.GetInt("music",1) == 0){
			audio.Pause();
		}
		if(normalmapbool){
			Camera.main.renderingPath = RenderingPath.DeferredLighting;
		}else{
			Camera.main.renderingPath = RenderingPath.VertexLit;
		}
	}
	/// <summary>
	/// Clamps to at least 640x480, updates atlas filtering for the new width, and applies wres,
	/// hres and fullscreen.
	/// </summary>
	public void SetRes(){
		if(wres < 640){
			wres = 640;
		}
		if(hres < 480){
			hres = 480;
		}
		if(wres < 800){
			atlas.mainTexture.filterMode = FilterMode.Bilinear;
		}else{
			atlas.mainTexture.filterMode = FilterMode.Point;
		}
		Screen.SetResolution(wres, hres, fullscreen);
	}
	/// <summary>
	/// Stores fullscreen as 1 or 0, the form LoadConfig reads back.
	/// </summary>
	public void SaveRes(){
		PlayerPrefs.SetInt("wres", wres);
		PlayerPrefs.SetInt("hres", hres);
		int fs = 0;
		if(fullscreen){
			fs = 1;
		}
		PlayerPrefs.SetInt("fullscreen", fs);
	}
	private bool firstload = true;
	//useful and needs to be around the project
	public Vector3 RoundVector(Vector3 v){
		// Rounds each component to steps of 1/roundy. With roundy 10, 1.25 becomes 12.5, which
		// Mathf.Round takes to the even 12, giving 1.2.
		v.x = Mathf.Round(v.x * roundy)/roundy;
		v.y = Mathf.Round(v.y * roundy)/roundy;
		v.z = Mathf.Round(v.z * roundy)/roundy;
		return v;
	}
	/// <summary>
	/// Activates g and every ancestor up to the root, so g ends up active in the hierarchy even
	/// inside an inactive room or floor.
	/// </summary>
	public void ActivateParents(GameObject g){
		g.SetActive(true);
		if(g.transform.parent != null){
			ActivateParents(g.transform.parent.gameObject);
		}
	}
	//Useful function we will use ALOT
	public void SetActiveRecursively(GameObject g,bool b){
		// Depth first: all descendants are set before g itself.
		int amt = g.transform.childCount;
		for(int i=0;i<amt;i++){
			SetActiveRecursively(g.transform.GetChild(i).gameObject,b);
		}
		g.SetActive(b);
	}
	/// <summary>
	/// True when key1, key2 or key3 was released this frame. Every match is logged; the loop does
	/// not stop early.
	/// </summary>
	public bool AllKey(string key){
		bool a = false;
		for(int i=1;i<4;i++){
			if(cInput.GetKeyUp(key+i)){
				a = true;
				Debug.Log ("Key Hit!");
			}
		}
		return a;
	}
	/// <summary>
	/// True while any of key1 to key3 is held.
	/// </summary>
	public bool AllButton(string key){
		bool a = false;
		for(int i=1;i<4;i++){
			if(cInput.GetButton(key+i)){
				a = true;
				Debug.Log ("Key Hit!");
			}
		}
		return a;
	}
	/// <summary>
	/// True when any of key1 to key3 was pressed this frame.
	/// </summary>
	public bool AllButtonDown(string key){
		bool a = false;
		for(int i=1;i<4;i++){
			if(cInput.GetButtonDown(key+i)){
				a = true;
				Debug.Log ("Key Hit!");
			}
		}
		return a;
	}
	/// <summary>
	/// Records the evilHitBox of g together with collider c in aggrolist.
	/// </summary>
	public void AggroCheck(GameObject g, Collider c){
		Aggros a;
		a = new Aggros();
		a.g = g.GetComponent<evilHitBox>();
		a.c = c;
		aggrolist.Add (a);
	}
	/// <summary>
	/// A collider paired with the hit box it was reported with.
	/// </summary>
	struct Aggros{
	public Collider c;
	public evilHitBox g;
	}
	//we checking!
	public void phycheck(){
		// Only the front entry, the lowest instance ID, is checked. Destroyed colliders or movers
		// compare equal to null in Unity, and removal repeats until the front entry is live or the
		// list is empty.
		if(phylistIn.Count > 0){
			if(phylistIn.Values[0].c == null || phylistIn.Values[0].bgm == null){
				phylistIn.RemoveAt(0);
				phycheck ();
			}
		}
	}
	/// <summary>
	/// Adds or replaces the Attack for collider c, keyed by its instance ID, so each collider has
	/// at most one entry. It is skipped when phylistOut already holds a live entry for that ID; an
	/// entry whose collider is destroyed is dropped first.
	/// </summary>
	public void AddPhy(BadGuyMovement b,Collider c){
		bool add = true;
		int i = c.GetInstanceID();
		if(phylistOut.ContainsKey(c.GetInstanceID())){
			if(phylistOut[i].c == null){
				phylistOut.Remove(i);
			}else{
				add = false;
			}
		}
		if(add){
			Attack a;
			a = new Attack();
			a.bgm = b;
			a.c = c;
			if(phylistIn.ContainsKey(c.GetInstanceID())){
				phylistIn[c.GetInstanceID()] = a;
			}else{
				phylistIn.Add(c.GetInstanceID(),a);
			}
		}
	}
	/// <summary>
	/// Removes c's entry from both attack lists, whichever of them hold it.
	/// </summary>
	public void RemovePhy(Collider c){
		Debug.Log ("Removing: "+c.name);
		if(phylistIn.ContainsKey(c.GetInstanceID())){
			phylistIn.Remove(c.GetInstanceID());
		}
		if(phylistOut.ContainsKey(c.GetInstanceID())){
			phylistOut.Remove(c.GetInstanceID());
		}
	}
	
	/// <summary>
	/// A collider paired with the enemy mover it was registered with.
	/// </summary>
	public struct Attack{
	public Collider c;
	public BadGuyMovement bgm;
	}

	/// <summary>
	/// Per-room generation record; Doors holds the room's still-unpaired doors.
	/// </summary>
	public struct Roomdata{
		public List<Doordata> Doors;
		public bool Connected;
		public GameObject upstairs;
		public GameObject downstairs;
	}
	/// <summary>
	/// Wraps one door object placed in a room.
	/// </summary>
	public struct Doordata{
		public GameObject TheDoor;
		public bool Connected;
	}
	/// <summary>
	/// Combat values read by CalculateDmg and CalculateDefence.
	/// </summary>
	public struct Stats{
		public int dmg;
		public float str;
		public int spd;
		public int def;
	}

	/// <summary>
	/// Toggles only the first Box, Sphere and Capsule collider on g itself; children and other
	/// collider types are left unchanged.
	/// </summary>
	public void SetColliders(GameObject g, bool s){
		BoxCollider bc = g.GetComponent<BoxCollider>();
		if(bc != null){
			bc.enabled = s;
		}
		SphereCollider bc2 = g.GetComponent<SphereCollider>();
		if(bc2 != null){
			bc2.enabled = s;
		}
		CapsuleCollider bc3 = g.GetComponent<CapsuleCollider>();
		if(bc3 != null){
			bc3.enabled = s;
		}
	}
}
