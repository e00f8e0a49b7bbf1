/*
 * Runs a repeating door-spawn cycle for one room. Spawn, MonsterPlus, MonsterMinus and Door
 * messages keep the counts and a list of doors. While there are fewer monsters than half the
 * spawners, the timer runs. Between 47 and 50 seconds a random door is picked and flashed; past
 * 50, an object from Kami.Inst.GetDoorSpawn is created just in front of that door and parented
 * beside it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomSpawner : MonoBehaviour {
	
	int Spawners;
	int Monsters;
	
	float timer;
	
	
	List<GameObject> Doors = new List<GameObject>();
	

	
	
	
	
	
	
	
	// Use this for initialization
	void Start () {
	
	
	}
	
	void Spawn(){Spawners++;}
	
	void MonsterPlus(){
		
		Monsters++;
		
	}
	void MonsterMinus(){Monsters--;}
	
	void Door(GameObject d){Doors.Add(d);}
	
	float doorflashtimer;
	int nextdoor;
	bool pickeddoor;
	// Update is called once per frame
	void Update () {
		
		//SPAWN
		
		
		
		
		if(Monsters<Spawners*.5 && !Kami.Inst.Paused) {
		
		
			// The timer advances only while the shortfall holds; with 4 spawners, that means fewer
			// than 2 monsters.
			timer +=Time.deltaTime;
		
		if(timer>47 && timer < 50 && !pickeddoor){
			
			
			Debug.Log("Picked Door");
			
			pickeddoor = true;
			nextdoor = Random.Range(0,Doors.Count);
			
			Doors[nextdoor].SendMessage("Flash");
		}
		
		
		
		
		if(timer>50){
		pickeddoor = false;
		timer = 0;	
			
			Debug.Log("Door COunt: "+Doors.Count);	
		GameObject door = Doors[nextdoor];
		
			
		GameObject spawn = Kami.Inst.GetDoorSpawn();
			
			if(spawn!=null){
				
		spawn= Instantiate(spawn,
			door.transform.position+new Vector3(0,0.25f,-0.375f)
			,door.transform.rotation) as GameObject;
		
			spawn.transform.parent = door.transform.parent;
			
		float s = spawn.rigidbody.mass *10f;
			}
		}
		}
		
	}
}
