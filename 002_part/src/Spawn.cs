/*
 * Places a monster instance at this marker's position under the same parent when it starts,
 * choosing the prefab from Kami.Inst by floor and the evil and Big flags, then sends Spawn to the
 * grandparent. When enabled after the treasure is taken, it also spawns one extra monster from
 * GetSecondSpawn, with secondspawn limiting that to once per marker.
 */
using UnityEngine;

public class Spawn : MonoBehaviour {
	public bool evil = false;
	public bool NoPause = false;
	public bool Big = false;

	public bool secondspawn = false;
	
	void OnEnable(){
		if(!secondspawn && Kami.Inst != null && Kami.Inst.GotTheTreasure){
			GameObject spawnit = null;
			secondspawn = true;
			spawnit = Kami.Inst.GetSecondSpawn();
			if(spawnit != null){
				spawnit = Instantiate(spawnit,transform.position,transform.rotation) as GameObject;

				spawnit.transform.parent = transform.parent;
				CapsuleCollider col = spawnit.GetComponent<CapsuleCollider>();
				if(col != null){
				Vector3 p = spawnit.transform.position;
				// Moves the monster down by its capsule centre height times its Y scale; centre 1
				// and scale 2 lower it by 2 units.
				p.y -= (col.center.y  * spawnit.transform.localScale.y );
				spawnit.transform.position = p;
				}
			}
			
			transform.parent.parent.SendMessage("Spawn",SendMessageOptions.DontRequireReceiver);
			print ("SecondSpawn GO");
		}
	}

	// Use this for initialization

	void Start () {
		if(transform.parent != null && transform.parent.parent != null){
			GameObject spawnit = null;
			// Evil picks a random Scary prefab on any floor; floor 0 without evil takes the title
			// monster.
			if(Kami.Inst.Floor != 0 && !evil){
			if(Big){
				spawnit = Kami.Inst.GetSpawnBig();
			}else{
				spawnit = Kami.Inst.GetSpawn();
			}

			}else if(evil){
				spawnit = Kami.Inst.Scary[Random.Range(0, Kami.Inst.Scary.Length)];
			}else{
			    spawnit = Kami.Inst.GetTitleMonster();
			}
			if(spawnit != null){
			  spawnit = Instantiate(spawnit,transform.position,transform.rotation) as GameObject;
			  spawnit.transform.parent = transform.parent;
			  if(Kami.Inst.Floor == 0){
				// On floor 0 the spawned monster's tag is cleared to Untagged.
				spawnit.tag = "Untagged";
			 }
			  CapsuleCollider col = spawnit.GetComponent<CapsuleCollider>();
			  if(col != null){
				Vector3 p = spawnit.transform.position;
				p.y -= (col.center.y  * spawnit.transform.localScale.y );
				spawnit.transform.position = p;
				}
			 
			if(NoPause){
				spawnit.GetComponent<BadGuyMovement>().NoPause = true;
			    }
			}
			transform.parent.parent.SendMessage("Spawn",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
