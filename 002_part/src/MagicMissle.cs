/*
 * Spawns Bullet under a population cap and a cooldown. Activate counts Stuff or GoodGuy tagged
 * objects, chosen by IamSpawningCratesWhatever, whose names start with MaxMatch, and fires only
 * when fewer than Max exist, makemm is clear and indoor is not set. makemm is the cooldown: Start
 * and each accepted call set it, and Update clears it once attacktime passes attacklength, playing
 * GunSound and showing fauxbullet. InADoor sets indoor and the next FixedUpdate clears it, so it
 * blocks only while those messages keep coming. Start also retags the object Magic.
 */
using UnityEngine;


public class MagicMissle : MonoBehaviour
{
	public bool indoor;
	public GameObject Poof;
	public GameObject Bullet;
	public Vector3 FireOffset;
	public AudioClip GunSound;
	public AudioClip GunClick;
	public bool infinate;
	public bool push;

	private bool attack;
	private float attacktime;
	public float attacklength = 0.2f;
	public bool atkani1 = true;

	public float thrustamt = -1.0f;
	
	public bool makemm;
	public GameObject fauxbullet;
	public AudioClip SpawnSound;
	/// <summary>
	/// With Max 3 and three matching objects already counted, Activate returns without doing
	/// anything.
	/// </summary>
	public int Max = 100;
	public float pushforce = 1.0f;
	
	private float atkspeedpluss;
	
	public string anistr = "atk1";
	
	public string MaxMatch;
	public bool IamSpawningCratesWhatever;

	private void Start()
	{
		tag = "Magic";
		if(fauxbullet != null)
		{
			fauxbullet.transform.localPosition = FireOffset;
			fauxbullet.SetActive(false);
		}
		// Starting on cooldown means the first shot waits attacklength after the object starts.
		makemm = true;
	}
	public void InADoor()
	{
		indoor = true;
	}
	
	private void FixedUpdate()
	{
		if(indoor == true)
		{
			indoor = false;
		}
	}
	private void Update()
	{
		if(makemm == true)
		{
			attacktime += Time.deltaTime;
			// attacktime keeps growing while indoor is set, so readiness comes on the first frame
			// after it clears.
			if(attacktime > attacklength  && !indoor)
			{
				Debug.Log("Do Atk");
				makemm = false;
				if(GunSound != null)
				{
					AudioSource.PlayClipAtPoint(GunSound,transform.position);
				}
				if(fauxbullet != null)
				{
					fauxbullet.SetActive(true);
				}
			}
		}
	}

	private void Activate()
	{
		// The last room, which Teleport keeps active, is turned off for the count, because
		// FindGameObjectsWithTag skips inactive objects: only this room's objects count. It is
		// turned on again right after.
		GameObject LUnRoom = Kami.Inst.thecamotron.LastRoom;
		if(LUnRoom != null)
		{
			LUnRoom.SetActive(false);
		}
		int match = 0;
		GameObject[] AllBad;
		if(IamSpawningCratesWhatever)
		{
			AllBad = GameObject.FindGameObjectsWithTag ("Stuff");
		}
		else
		{
			AllBad = GameObject.FindGameObjectsWithTag ("GoodGuy");
		}
		foreach(GameObject newBad in AllBad)
		{
			if(newBad.name.StartsWith(MaxMatch))
				match++;
		}
		if(LUnRoom != null)
		{
			LUnRoom.SetActive(true);
		}
		if(makemm == false && match < Max && !indoor)
		{
			Debug.Log("MAKE MM");
			// The cooldown restarts before the ammo check, so an empty click also costs a full
			// attacklength and hides fauxbullet.
			attacktime = 0f;
			makemm = true;
			if(fauxbullet != null)
			{
				fauxbullet.SetActive(false);
			}
			int Ammo = 1;
			if(!infinate)
			{
				Ammo = GetComponent<ItemStat>().Ammo;
			}
			if(Ammo > 0)
			{
				--Ammo;
				if(!infinate)
				{
					GetComponent<ItemStat>().Ammo = Ammo;
				}
				if(atkani1)
				{
					SendMessage("SetAni",anistr,SendMessageOptions.DontRequireReceiver);
					transform.parent.SendMessage("SetAni",anistr);
				}
				attack = true;
				transform.parent.SendMessage("DontMove");
				// Thrust is sent only for a positive thrustamt; the default of -1 sends none.
				if(thrustamt > 0)
				{
					transform.parent.SendMessage("Thrust",thrustamt);
				}
				GameObject newbullet = Instantiate(Bullet,transform.position,transform.rotation) as GameObject;
				newbullet.transform.parent = transform;
				newbullet.transform.localPosition = FireOffset;
				newbullet.transform.parent = Kami.Inst.thecamotron.ThisRoom.transform;
				if(SpawnSound != null)
				{
					AudioSource.PlayClipAtPoint(SpawnSound,transform.position);
				}

				if(newbullet.rigidbody != null && push)
				{
					Debug.Log("Pushing");
					if(transform.parent.eulerAngles.y == 0)
					{
						newbullet.rigidbody.AddForce(-pushforce,0,0,ForceMode.Impulse);
					}
					else
					{
						newbullet.rigidbody.AddForce(pushforce,0,0,ForceMode.Impulse);
					}
				}
				
				if(Poof != null)
				{
					GameObject newpoof = Instantiate(Poof,transform.position,transform.rotation) as GameObject;
					newpoof.transform.parent = transform;
					newpoof.transform.localPosition = FireOffset;
				}
				// MoveAgain follows DontMove within this same call rather than after a timed
				// attack window.
				transform.parent.SendMessage("MoveAgain");
			}
			else
			{
				AudioSource.PlayClipAtPoint(GunClick,transform.position);
			}
		}
	}
	
	private void UnShot()
	{
		SendMessage("SetAni","idle");
	}
}
