/*
 * A hit volume that stays live for about 0.1 s of physics steps after each enable, then disables
 * itself. While live, each solid non-player rigidbody it touches takes damage and a knockback
 * impulse away from the parent, unless Kami is paused or the PlayerMovement2 two levels up reports
 * InADoor. BadGuy damage goes through Kami.CalculateDmg and may add a spawn, a Point callback,
 * confusion or fire; other targets get a plain sum.
 */
using UnityEngine;


public class attackbox : MonoBehaviour
{
	public int Dmg = 1;
	public float knockback = 10f;
	public bool spawn;
	public GameObject spawnthis;
	public bool callback;
	private bool ok;
	private float t;
	public bool confuse;
	public bool burn;
	public GameObject fire;

	private void OnEnable()
	{
		ok = true;
		t = 0;
	}

	private void FixedUpdate()
	{
		if(ok)
		{
			t += Time.deltaTime;
			if(t > 0.1)
			{
				ok = false;
				gameObject.SetActive(false);
			}
		}
	}

	private void OnTriggerEnter(Collider c)
	{
		if(ok)
		{
			if(!c.CompareTag("Player"))
			{
				if(!Kami.Inst.Paused)
				{
					if(c.rigidbody != null)
					{
						if(!c.isTrigger)
						{
							bool wason = true;
							if(c.CompareTag("BadGuy"))
							{
								PlayerMovement2 P = transform.parent.parent.GetComponent<PlayerMovement2>();
								if(!P.InADoor)
								{
									Kami.Stats weststats = P.CollectStat();
									// Strength is scaled by charge and reduced by Gravity: str 4,
									// chargepowah 1.5 and Gravity 1 give 5; dmg is then replaced
									// by this box's Dmg.
									weststats.str = (weststats.str * P.chargepowah()) - P.Gravity;
									weststats.dmg = Dmg;
									BadGuyMovement b = c.GetComponent<BadGuyMovement>();
									int dodmg = Kami.Inst.CalculateDmg(weststats,b.CollectStat(),c.gameObject);
									c.SendMessage("Hit", dodmg);
									if(callback)
									{
										transform.parent.SendMessage("Point");
									}
									if(spawn)
									{
										Instantiate(spawnthis,c.transform.position,c.transform.rotation);
									}
									if(confuse)
									{
										c.SendMessage("Confused",1f);
									}
									if(burn)
									{
										bool burnnow = false;
										Burnin B = c.GetComponent<Burnin>();
										// A new Burnin is added and told Okay; an existing one
										// already burning gets no second flame.
										if(B == null)
										{
											c.gameObject.AddComponent<Burnin>();
											c.SendMessage("Okay");
											burnnow = true;
										}
										else if(!B.onfire)
										{
											B.t = 0;
											B.onfire = true;
											burnnow = true;
										}
										if(burnnow)
										{
											GameObject newfire = Instantiate(fire,c.bounds.center,c.transform.rotation) as GameObject;
											// Unit scale is set before parenting, and parenting
											// keeps world scale, so the flame's size does not
											// follow the target's scale.
											newfire.transform.localScale = new Vector3(1,1,1);
											newfire.transform.parent = c.transform;
											newfire.SendMessage("FIRE");
										}
									}
								}
								else
								{
									wason = false;
								}
							}
							else
							{
								PlayerMovement2 P = transform.parent.parent.GetComponent<PlayerMovement2>();
								if(!P.InADoor)
								{
									Kami.Stats weststats = P.CollectStat();
									// Dmg 1, dmg 2 and str 3 send Hit 6; a target without Hit
									// raises no error.
									c.SendMessage("Hit",(int)(Dmg + weststats.dmg + weststats.str),SendMessageOptions.DontRequireReceiver);
								}
								else
								{
									wason = false;
								}
							}
							if(wason)
							{
								Vector3 direction = c.transform.position - transform.parent.position;
								// Normalizing makes knockback the exact impulse size; a target at
								// the parent's position gets none.
								direction = direction.normalized;
								c.rigidbody.AddForce(direction * knockback,ForceMode.Impulse);
							}
						}
					}
				}
			}
		}
	}
}
