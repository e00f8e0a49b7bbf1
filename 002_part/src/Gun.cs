/*
 * Fires a held weapon and paces its shots. Activate, when no attack is running, spends one ammo
 * from ItemStat unless infinate, then spawns Bullet and an optional Poof at FireOffset and sends
 * DontMove and Thrust to the parent; with no ammo it only clicks. Either way an attack window
 * opens: Update counts attacktime past attacklength, clears it, fires again while autoshooting is
 * set and sends MoveAgain. DeActivate clears autoshooting, so automatic fire repeats from Activate
 * until then.
 */
using UnityEngine;


public class Gun : MonoBehaviour
{
	public GameObject Poof;
	public GameObject Bullet;
	public Vector3 FireOffset;

	public bool automatic;
	
	public AudioClip GunSound;
	public AudioClip GunClick;
	public bool infinate;
	public bool hold;
	
	private bool attack;
	private float attacktime;
	/// <summary>
	/// Length of the attack window in seconds; for automatic fire it is also the shot interval, so
	/// 0.2 gives about five shots a second.
	/// </summary>
	public float attacklength = 0.2f;
	private bool autoshooting;
	
	public bool atkani1 = true;
	
	public bool kick;
	
	public bool push;
	public float pushforce;
	
	public float thrustamt = -1.0f;

	private void Start()
	{}

	private void Update()
	{
		if(hold)
		{
			hold = false;
			transform.parent.SendMessage("Charge","atk1");
		}

		if(attack)
		{
			attacktime += Time.deltaTime;
			if(attacktime > attacklength)
			{
				attack = false;
				if(autoshooting == true)
				{
					Activate();
				}
				transform.parent.SendMessage("MoveAgain");
			}
		}
	}

	private void DeActivate()
	{
		autoshooting = false;
	}

	private void Activate()
	{
		if(!attack)
		{
			if(automatic)
			{
				autoshooting = true;
			}
			// Starting at 1 lets an infinate gun pass the check below without reading an ItemStat.
			int Ammo = 1;
			if(!infinate)
			{
				Ammo = GetComponent<ItemStat>().Ammo;
			}
			if(Ammo > 0)
			{
				--Ammo;
				// Only a gun that counts its ammo writes it back to ItemStat.
				if(!infinate)
				{
					GetComponent<ItemStat>().Ammo = Ammo;
				}
				AudioSource.PlayClipAtPoint(GunSound,transform.position);
				transform.parent.GetComponent<Inventory>().InvGuiUpdate();
				if(atkani1)
				{
					SendMessage("SetAni","use");
					transform.parent.SendMessage("SetAni","atk1");
				}
				attack = true;
				attacktime = 0f;
				transform.parent.SendMessage("DontMove");
				transform.parent.SendMessage("Thrust",thrustamt);
				if(kick)
				{
					transform.parent.GetComponent<PlayerMovement2>().Shove(new Vector3(0,Random.Range(0,thrustamt),Random.Range(-thrustamt,thrustamt)));
				}
				GameObject newbullet = Instantiate(Bullet,transform.position,transform.rotation) as GameObject;
				// Parenting first makes FireOffset local to the gun; reparenting to the room keeps
				// the resulting world position but detaches the bullet from the gun.
				newbullet.transform.parent = transform;
				newbullet.transform.localPosition = FireOffset;
				newbullet.transform.parent = Kami.Inst.thecamotron.ThisRoom.transform;
				if(newbullet.rigidbody != null)
				{
					if(push)
					{
						// Only a parent yaw of exactly 0 pushes along negative x; any other yaw
						// pushes along positive x.
						if(transform.parent.eulerAngles.y == 0)
						{
							newbullet.rigidbody.AddForce(-pushforce,0,0,ForceMode.Impulse);
						}
						else
						{
							newbullet.rigidbody.AddForce(pushforce,0,0,ForceMode.Impulse);
						}
					}
				}
				
				if(Poof != null)
				{
					GameObject newpoof = Instantiate(Poof,transform.position,transform.rotation) as GameObject;
					newpoof.transform.parent = transform;
					newpoof.transform.localPosition = FireOffset;
				}
			}
			else
			{
				AudioSource.PlayClipAtPoint(GunClick,transform.position);
				attack = true;
				attacktime = 0f;
			}
		}
	}
	
	private void UnShot()
	{
		SendMessage("SetAni","idle");
	}
}
