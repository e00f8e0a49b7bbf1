/*
 * Runs a summoning cycle. Go starts a check every timechecks seconds that prunes destroyed
 * minions; below MaxMinions, the check plays atk2 and sets phase 6. UnShot in phase 6 turns on
 * spawning, which emits a random Minion every timespawns seconds until the AddMinion count reaches
 * MaxMinions, then resets phase to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnMinions : MonoBehaviour {
	public bool AutoAtk;
	public Vector3 offset;
	float Z;
	public GameObject[] Minion;
	public int MaxMinions;
	List<GameObject> Min = new List<GameObject>();
	bool spawning;
	public float timespawns = 0.5f;
	public float timechecks = 5f;
	float timer;
	BadGuyMovement bgm;
	bool doinit;
	// Use this for initialization
	void Start () {
		bgm = GetComponent<BadGuyMovement> ();
		timer = timespawns;
		Z = offset.z;
	}
	
	// Update is called once per frame
	void Update () {
		if(spawning){
			timer+= Time.deltaTime;
			if(timer > timespawns){
				timer = 0;
				GameObject m = Instantiate(Minion[Random.Range(0, Minion.Length)],transform.position ,transform.rotation) as GameObject;
				// Parenting first makes offset local to the spawner, with z mirrored by yaw.
				// Reparenting afterward keeps that world position.
				m.transform.parent = transform;
				if(transform.rotation.eulerAngles.y == 0){
					offset.z = Z;
				}else{
					offset.z = -Z;
				}
				m.transform.localPosition = offset;
				m.transform.parent = transform.parent;
				m.SendMessage("SetFather",gameObject);
				if(AutoAtk){
					m.SendMessage("FindNearestTarget");
				}
				if(Min.Count >= MaxMinions){
					bgm.phase = 0;
					spawning = false;
				}
			}
		}else if(doinit){
			timer+= Time.deltaTime;
			if(timer > timechecks){
				timer = 0;
				List<GameObject> Mout = new List<GameObject>();
				// Destroyed objects compare equal to null. They are collected first because
				// removing items from Min while iterating over it throws.
				foreach(GameObject d in Min){
					if(d == null){
						Mout.Add(d);
					}
				}
				Debug.Log ("Removing Min: "+Mout.Count);
				foreach(GameObject d in Mout){
					Min.Remove(d);
				}
				if(Min.Count < MaxMinions){
					doinit = false;
					SendMessage("SetAni", "atk2");
					bgm.phase = 6;
				}
			}
		}
		

	}
	void Go(){
		doinit = true;
	}
	void UnShot(){//special attack effect
		if(bgm.phase == 6){
			spawning = true;
			SendMessage("SetAni", "special");
		}
	}
	void AddMinion(GameObject m){
		Debug.Log("Adding Minnion: "+Min.Count);
		Min.Add(m);
	
	}
}
