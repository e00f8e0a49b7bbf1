/*
 * Drives one monster or ally as a physics body through a phase machine run in FixedUpdate:
 * waiting, pacing side to side, chasing a target, being pushed along -z, or clinging to a target.
 * Trigger and collision messages (OnAgro, OnAgroStuff, AttackIt, Hit, Confused, Trap and the sleep
 * calls) change the shared phase, Target, chase and timers, and Move turns the chosen velocity
 * into clamped forces. Attacks go through Kami.Inst.CalculateDmg using CollectStat from both
 * sides. Hit applies damage and, on death, scatters XP, gold, items and inventory before
 * destroying the object. The good flag and the matching tag decide which side it attacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BadGuyMovement : MonoBehaviour
{
	
	public int droprareness = 1;//higher number less chance to drop of the items on list;
	/// <summary>
	/// Prefabs for the death drop; one is picked at random when the roll on droprareness passes.
	/// </summary>
	public GameObject[] DropItem;
	
	/// <summary>
	/// Items picked up through ItemGet; they are parented to this object, can be drunk while
	/// waiting, and are released on death.
	/// </summary>
	public List<GameObject> inventory;
	
	//inventory stuff
	public bool getstuff;
	public bool likesathing;
	public string thingilike;
	public bool usesathing;//alcohol
	
	public bool attachandslow;
	public bool SlowHit;
	
	
	public bool good;
	public bool nukeonhit;
	public bool nukeonbump;
	
	public bool Confusion;
	public float ConfusionTime;
	private float confusiontimer;
	
	/// <summary>
	/// Counts active traps rather than holding a flag, so each Trap needs a matching UnTrap; while
	/// above zero, Move applies no drive and FixedUpdate zeroes velocity even when paused.
	/// </summary>
	public int itsatrap = 0;
	
	private bool asleep;
	private float sleeptimer;
	private float sleepfor;
	public GameObject SleepZ;
	
	/// <summary>
	/// The tag must match good, because AttackIt, FindNearestTarget and other units tell sides
	/// apart by the "GoodGuy" and "BadGuy" tags.
	/// </summary>
	void SetGoodness(bool isgood){
		good = isgood;
		if(good)
			this.gameObject.tag = "GoodGuy";
		else
			this.gameObject.tag = "BadGuy";
	}
	void Trap(){
		itsatrap++;
	}
	
	void UnTrap(){
		itsatrap--;	
	}
	
	/// <summary>
	/// Restarts the confusion timer and drops the current target; OnAgro and AgroMe ignore new
	/// targets until Move counts the timer past ConfusionTime.
	/// </summary>
	void Confused(float t){
		Debug.Log("Got Confused");
		Confusion = true;
		confusiontimer = 0;
		ConfusionTime = t;
		DeAgro();
	}
	
	void XPup(int amt){
		XP += amt;
	}
	
	/// <summary>
	/// Starts a sleep during which Move drives with zero velocity, and turns on the sleep particles
	/// that WakeUp turns off again.
	/// </summary>
	public void GotheFucktoSleep(float l){
		sleeptimer = 0;
		sleepfor = l;
		// Inside the editor every sleep is shortened to a tenth of a second.
		if(Application.isEditor)
			sleepfor = .1f;
		asleep = true;
		SleepZ.particleEmitter.emit = true;
	}
	
	public void WakeUp(){
		asleep = false;
		SleepZ.particleEmitter.emit = false;	
	}
	
	public bool Visable;
	void OnBecameVisible() {
	    Visable = true;
	}
	void OnBecameInvisible() {
	    Visable = false;
	}
		
	/// <summary>
	/// Mask for the line-of-sight check in AttackIt, built in Start from layers 0, 13, 14 and 8.
	/// </summary>
	LayerMask hitmask;
	void Start () {
		int layer = 0;
		int layer2 = 13;

		layer = 1 << layer;  
		layer2 = 1 << layer2; 

		
		
		// Layer 14 is also inside hitmask, so other units on this layer can block that
		// line-of-sight check.
		gameObject.layer = 14; 
		hitmask = layer | layer2 | (1<<14) | (1<<8);
	
		SetPace();
		// A random start inside the pace time keeps units spawned together from switching phases
		// in step.
		t = Random.Range (0f, pacetime);
		// Announces the spawn to the grandparent; Hit sends the matching MonsterMinus on death.
		if(transform.parent != null && transform.parent.parent != null){
			transform.parent.parent.SendMessage("MonsterPlus",SendMessageOptions.DontRequireReceiver);
		}
		// The attack box is optional; without it the toggles in FixedUpdate and AttackIt are
		// skipped.
		Transform A = gameObject.transform.FindChild ("AttackBox");
		if(A != null){
			AtkBox = A.gameObject;
		}
	}
	
	
	public bool holditsugartits;
	
	public bool NoPause;
	private bool drunked;
	
	public bool anishoot;
	public bool Shoot;
	public GameObject Bullet;
	public Vector3 BulletOffset;
	
	public bool flying;
	
	/// <summary>
	/// Phase 4 pushes constantly along -z and phase 5 means attached to Target; AttackIt and the
	/// agro handlers also refuse to act in phase 6.
	/// </summary>
	public int phase = 0; //0=wait 1=wander 2=chase 
	private float t;
	
	/*
	wait: looks for player
	wander: for while around
	chase: runs at target or at last whereuboutduke
	*/
	
	//pace
	public bool zwander = true;
	public float pacetime = 3f;
	public float waittime = 1f;
	public float chasetime = 0.2f;
	public float PaceSpeed = 1f;
	
	public Vector3 wander;
	public Vector3 chase;
	public float face;
	public float ChaseSpeed = 2f;
	
	public float ChaseDistance = 5f;
	public float Keepaway = 0.1f;
	
	bool Pause;
	
	//attack
	public float atkcool = 0.5f;
	public int dmg = 1;
	public float atkforce = 10f;
	
	//state
	public GameObject ThingIDrop;
	public GameObject TimeTravel;
	public GameObject Target;
	private float atktime;
	
	public AudioClip AtkSound;
	public AudioClip AgroSound;

	private Vector3 attachpoint;
	
	public int HP = 2;
	public int XP = 2;
	public int Armor = 2;
	public int Speed = 2;
	public int Str = 2;
		
	public bool sapstr;
	public bool sapsleep;
	public bool sapconfuse;
	public bool sapdef;
	public bool sapxp;
	public bool sapspeed;
	
	public bool sapgold;
	public int sapamt = 0;
	public int Gold;
	public bool RUNAWAY;
	
	private GameObject AtkBox;
	
	public string hittalk;
	
	public GameObject CritParty;
	
	public bool Peace;
	
	bool gonapickupmything;
	
	public bool sleeponget;
	
	public bool facewhenatk;
	public GameObject party;
	public GameObject DeathParty;
	
	public AudioClip hurtsound;
	public AudioClip diesound;
	private bool died= false;
	public bool noOrb = false;
	public GameObject xpobj;
	private float maxVelocityChange = 1.0f; //Velocity Threshhold
	
	/// <summary>
	/// Random.Range with int arguments returns 0 or 1, so wander.x becomes -PaceSpeed or
	/// +PaceSpeed: with PaceSpeed 1, a roll of 0 gives (-1,0,0).
	/// </summary>
	void SetPace(){
		float v = Random.Range(0,2);
		if(v == 0) v = -1;
		wander = new Vector3(v,0,0)*PaceSpeed;
	}
	
	/// <summary>
	/// Bounces wander and chase off walls that face against the direction of travel, only while
	/// pacing or chasing.
	/// </summary>
	void OnCollisionEnter(Collision c){
		if(phase == 1 || phase == 2){
			Vector3 v = c.contacts[0].normal;
			bool iHit = false;
			// A contact normal below -0.9 on x while moving +x means a near head-on hit, so that
			// axis of wander is reversed; a zero axis uses the else branch and reverses only on a
			// normal above 0.9.
			if(wander.x > 0){
				if(v.x < -.9f){
					wander.x = -wander.x;iHit = true;
				}
			}else{
				if(v.x > .9f){
					wander.x = -wander.x;iHit = true;
				}
			}
			if(wander.z > 0){
				if(v.z < -.9f){
					wander.z = -wander.z;iHit = true;
				}
			}else{
				if(v.z > .9f){
					wander.z = -wander.z;iHit = true;
				}
			}
			
			// Units with nukeonbump destroy themselves with a death effect on the first wall
			// bounce.
			if(iHit && nukeonbump){
				Instantiate(DeathParty,transform.position,transform.rotation); 
				Destroy(this.gameObject);
			}
			
			if(Target != null){
					RaycastHit hit = new RaycastHit();
					Vector3 center = Vector3.zero;
					CapsuleCollider k = GetComponent<CapsuleCollider>();
					if(k != null){
						center = k.center;
					}
					// Casts from the target to this unit; the chase is deflected only when the
					// first collider hit is not tagged BadGuy.
					bool hist = Physics.Linecast(Target.transform.position + center,this.transform.position,out hit);
				// Looser 0.5 threshold: the blocked axis reverses and the other axis becomes half
				// of the new value with a random sign, so chase (2,0,0) against normal (-1,0,0)
				// becomes (-2,0,1) or (-2,0,-1).
				if(phase == 2 && hist && !hit.collider.CompareTag("BadGuy")){
					if(chase.x > 0){
						if(v.x < -.5f){
							chase.x = -chase.x;
							chase.z = Flip(chase.x);
						}
					}else{
						if(v.x > .5f){
							chase.x = -chase.x;
							chase.z = Flip(chase.x);
						}
					}
					
					if(chase.z > 0){
						if(v.z < -.5f){
							chase.z = -chase.z;
							chase.x = Flip(chase.z);
							}
					}else{
						if(v.z > .5f){
							chase.z = -chase.z;
							chase.x = Flip(chase.z);
							}
					}
					
				}
			}
			
			
		}
	}
	
	/// <summary>
	/// Returns half of x with a random sign, e.g. 4 gives 2 or -2.
	/// </summary>
	float Flip(float x){
		int t = Random.Range(0,2);
		if(t == 1){
			x = -x;
		}
		x = x*.5f;
		return x;
	}
	
	
	/// <summary>
	/// Runs the phase machine only while the game is not paused, unless NoPause is set, and not
	/// while holditsugartits is set.
	/// </summary>
	void FixedUpdate () {
		if(!Kami.Inst.Paused || NoPause){
			if(!holditsugartits){
				t += Time.deltaTime;
				switch(phase){
				case 0:
					// Halfway through a wait, a unit that uses things drinks the first inventory
					// item once: the item is woken, sent Drink, removed from the list and
					// destroyed a second later; drunked stops a second drink in the same wait.
					if(t > waittime*.5f && usesathing && !drunked && inventory.Count > 0){
						Debug.Log("Tried to Use: "+inventory[0].name);
						inventory[0].SetActive(true);
						inventory[0].SendMessage("Drink",SendMessageOptions.DontRequireReceiver);
						Destroy(inventory[0],1);
						inventory.RemoveAt(0);
						drunked = true;
					}
					// Every wait ends by reversing the pace direction, so units walk back and
					// forth; zwander adds a random z drift in [-0.5, 0.5).
					if(t > waittime){
						drunked = false;
						t = 0;
						phase = 1;
						
						SendMessage("SetAni","walk",SendMessageOptions.DontRequireReceiver);
						
						wander.x = -wander.x;
						if(zwander){
							wander.z = Random.Range(-.5f,.5f);
						}
						if(gameObject.GetComponent<Animate>() != null){
							gameObject.GetComponent<Animate>().SetDir();
						}
					}
					// Outside confusion, Move is not called while waiting, so no force is applied;
					// the confused call keeps the confusion circle and its timer running.
					if(Confusion){
						if(gameObject.GetComponent<Animate>() != null){
							gameObject.GetComponent<Animate>().SetDir();
						}
						Move(Vector3.zero);
					}
					
					break;
				case 1:
					if(t > pacetime){
						phase = 0;
						t = 0;
						SendMessage("SetAni","idle",SendMessageOptions.DontRequireReceiver);
					}
					
					// Only x and y are checked, so a wander with x of zero and only z drift
					// applies no force.
					if(wander.x != 0 || wander.y != 0)
						Move(wander);
					break;
				case 2:
					if(Target != null && Target.active && Target.tag != "Ghost"){
						// Every chasetime seconds the unit re-aims, or drops a target that has
						// gone past ChaseDistance; the next step then falls into the else branch
						// and returns to pacing.
						if(t > chasetime){t = 0;
						
							float distToTarget=Vector3.Distance(Target.transform.position,transform.position);

							if(distToTarget > ChaseDistance){
								Target = null;
							}else{
								GetTargetV();
							}
						}
						
						if(gameObject.GetComponent<Animate>() != null){
							gameObject.GetComponent<Animate>().SetDir();
						}
						Move(chase);
					}else{
						Target = null;
						phase = 1;
						t = 0;
					}
					break;
				// Constant drive along -z with no exit from this phase here.
				case 4:
					Move(new Vector3(0,0,-10));
					break;
				// When the clung target is gone or turned to a ghost, the unit detaches: physics
				// comes back, layer resets to 0, it is unparented and the target is told to
				// unSlow.
				case 5:
					if(Target == null)
						Debug.Log("Lost Target");
					if(Target == null || Target.CompareTag("Ghost")){
						phase = 0;
						rigidbody.useGravity = true;
						rigidbody.isKinematic = false;
						gameObject.layer = 0;
						
						transform.parent = null;
						
						SendMessage("SetAni","idle");
						if(Target != null)
							Target.SendMessage("unSlow");
					}
					
					break;
				default:
					break;
				}			
				// atktime counts up to atkcool; once reached, the attack box follows the chase
				// state and ranged units fire.
				if(atktime < atkcool){
					atktime += Time.deltaTime;
				}else{
					// Both checks run, so with no target the box is switched off even if phase is
					// 2.
					if(AtkBox != null && phase == 2){
						AtkBox.SetActive(true);
					}if(AtkBox != null && Target == null){
						AtkBox.SetActive(false);
					}
					
					
					if(phase == 2 && Shoot && !gonapickupmything){
						// With anishoot no bullet is spawned here; only the timer reset and the
						// atk1 animation happen.
						if(!anishoot){
							GameObject shot = Instantiate(Bullet,transform.position+transform.rotation*BulletOffset,transform.rotation) as GameObject;
							shot.transform.parent = this.transform.parent;
							shot.SendMessage("SetTarget",Target);
						}
						atktime = 0;
						SendMessage("SetAni","atk1",SendMessageOptions.DontRequireReceiver);						
					}
					
				}
				
				
			}
		}
		
		
		// Applied every physics step, paused or not, so a trapped unit stays put.
		if(itsatrap > 0){
			rigidbody.velocity = new Vector3(0,0,0);
		}
		
	}

	/// <summary>
	/// Steers toward velocity m with an acceleration of at most maxVelocityChange (1) per axis, so
	/// a charge or knock is not cancelled at once. Example: at rest, m of (3,0,0) adds 1 per second.
	/// </summary>
	void Move(Vector3 m){
		// Sleep zeroes the requested velocity before confusion and traps are applied.
		if(asleep)
			m = Vector3.zero;
		if(Confusion){
			// The confusion timer only advances here, so confusion ends only while Move keeps
			// being called.
			confusiontimer += Time.deltaTime;
			if(confusiontimer > ConfusionTime){
				Confusion = false;
				confusiontimer = 0;
			}
			//Make cir
			m.z -= Mathf.Sin(confusiontimer*2)*(wander.x);
			m.x += Mathf.Cos(confusiontimer)*(wander.x);
				
		}
		
		if(itsatrap > 0)
			m = Vector3.zero;
		
		// Attached units are parented and kinematic, so no facing or force is applied to them.
		if(phase != 5){
			face = 0;
			// facewhenatk makes a chasing unit face the target by x position instead of its
			// travel; a missing target sends it back to waiting.
			if(facewhenatk && phase == 2){
				if(Target == null){
					phase = 0;
				}
				else
					face = -(transform.position.x - Target.transform.position.x);
			}else{
				face = m.x;
			}
			// Positive face turns the unit 180 degrees about y, negative resets it, and zero keeps
			// the last facing.
			if( face > 0 ){
				transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				
			}else if( face < 0 ){
				transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			}	
			
			
			// Apply a force that attempts to reach our target velocity
	        Vector3 velocity = rigidbody.velocity;
	        Vector3 velocityChange = (m - velocity);
	        velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
	        velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
	        if(flying){
	        	velocityChange.y = Mathf.Clamp(velocityChange.y, -maxVelocityChange, maxVelocityChange);
			}else{
				// Ground units never get vertical force, so gravity alone handles y.
				velocityChange.y = 0;
			}
	        rigidbody.AddForce(velocityChange, ForceMode.Acceleration);
		}
	}
	
	/// <summary>
	/// The held item becomes a child of this unit; ThingIDrop is spawned at most once, because it
	/// is cleared after use.
	/// </summary>
	public void ItemGet(GameObject i){
		i.transform.parent = this.transform;
		inventory.Add(i);
		if(ThingIDrop != null){
			GameObject k = Instantiate(ThingIDrop,transform.position,transform.rotation) as GameObject;
			k.transform.parent = gameObject.transform.parent;		
			ThingIDrop = null;
		}
		// With TimeTravel set the unit goes straight to chasing it; otherwise the pickup chase
		// ends and shooting is allowed again.
		if(TimeTravel != null){
			Target = TimeTravel;
			phase = 2;
		}else{
			gonapickupmything = false;
		}
	}
	
	/// <summary>
	/// True once the cooldown has run past atkcool.
	/// </summary>
	public bool attackin(){
		return atktime > atkcool;
	}
	
	/// <summary>
	/// Applies each enabled sap effect to the player in turn, all with the same sapamt.
	/// </summary>
	void ApplySapPlayer(Collider c){
		PlayerMovement2 p = c.GetComponent<PlayerMovement2>();
		
		if(sapstr){
			p.STR -= sapamt;
			if(p.STR < 0) p.STR = 0;
			p.UpdateStatusX();
			p.strl.GetComponent<TweenColor>().Toggle();
		}
		
		if(sapgold){
			// Takes at most what the player has: with player Gold 3 and sapamt 5, this unit gains
			// 3 and the player drops to 0.
			if(p.Gold - sapamt >= 0){
				p.Gold -= sapamt;
				Gold += sapamt;
			}else{
				Gold += p.Gold;
				p.Gold = 0;
			}
			p.UpdateStatusX();
			p.goldl.GetComponent<TweenColor>().Toggle();
			// RUNAWAY makes GetTargetV reverse chase.x, so after stealing gold the unit flees on
			// x.
			RUNAWAY = true;
			SendMessage("ActivateDestroyer");
		}
		if(sapspeed){
			p.speed -= 0.1f;
			if(p.speed < 1){
				p.speed = 1;
			}
		}
		
		// After putting the player to sleep the unit drops its target.
		if(sapsleep){
			p.GotheFucktoSleep(sapamt);
			Target = null;
		}
		
		if(sapconfuse){
			p.Confusion = true;
			p.ConfusionTime = sapamt;
		}
		
		// Lowers Def on both the worn hat and the held item, then pushes their stats back to the
		// player so the change takes effect.
		if(sapdef){
			Inventory I = c.GetComponent<Inventory>();
			if(I.CurrentHat != null){
				ItemStat s = I.CurrentHat.GetComponent<ItemStat>();
				if(s != null){
					s.Def -= sapamt;
					p.SetCurrentHatPlus(s.Jump,s.Str,s.Speed,s.Def,s.light);
				}
			}if(I.CurrentItem != null){
				ItemStat s = I.CurrentItem.GetComponent<ItemStat>();
				if(s != null){
					s.Def -= sapamt;
					p.SetCurrentItemPlus(I.CurrentItem,s.Jump,s.Str,s.Speed,s.Def,s.light);
				}
			}
			p.defl.GetComponent<TweenColor>().Toggle();
		}
		if(sapxp){
			p.XPdwn(sapamt);
		}
	
	}
	
	/// <summary>
	/// Called when something touches the attack area; Peace, attached, phase 6 and sleep all block
	/// it.
	/// </summary>
	public void AttackIt(Collider c){
		if(!Peace){
			bool a = true;
		if(phase != 5 && phase != 6 && !asleep){
			
			if(c.CompareTag("Stuff") && phase == 2){

				// Stuff whose name contains thingilike is spared, except crates; a then turns
				// false, which skips the knock-back and sound in the bad-unit branch.
				if(c.name.Contains(thingilike) && likesathing && !c.name.StartsWith("Crate")){
					//ignore
					a = false;
				}else{
					c.SendMessage("Hit",dmg,SendMessageOptions.DontRequireReceiver);
					atktime = 0;
				}
			}
			
			// A good unit strikes any tagged, solid collider that is not a player or ally, but
			// only while it has a target.
			if(good){
				if(!c.isTrigger && !c.CompareTag("Untagged") && !c.CompareTag("Player") && !c.CompareTag("GoodGuy") && Target != null){					SendMessage("SetAni","atk1",SendMessageOptions.DontRequireReceiver);
					atktime = 0;
					if(c.rigidbody != null){
						Vector3 move = c.transform.position - transform.position;
						// The push runs along x only: a target 3 units to the left gives move
						// (-1,0,0).
						move.y = 0;move.z = 0;
						move = move.normalized;
						if(c.CompareTag("BadGuy")){
							// Clinging units stop colliding with the victim, turn kinematic on
							// layer 11, disable this script, and sit as a child at a small random
							// local offset with a flicker until the phase 5 checks release them.
							if(attachandslow){
								c.SendMessage("Slow");
								
								Physics.IgnoreCollision(
									GetComponent<CapsuleCollider>(),
									c.GetComponent<CharacterController>().collider
								);
								
								rigidbody.useGravity = false;
								rigidbody.isKinematic = true;
								
								
								gameObject.layer = 11; // attached bagguy
								
								this.enabled = false;
								
								transform.LookAt(c.transform);
								
								attachpoint = new Vector3(
									Random.Range(-.2f,-.21f),
									Random.Range(-.3f,.1f),
									-.01f);	
								
								transform.parent = c.transform;
								
								name = "Attached";
								
								transform.localPosition = attachpoint;
								
								gameObject.AddComponent<ParentFlip>();
								GetComponent<ParentFlip>().flicker = true;
								GetComponent<ParentFlip>().flickeramt = .01f;
								
								phase = 5;
								Target = c.gameObject;
							}else{
								BadGuyMovement enemy = c.GetComponent<BadGuyMovement>();
								// Damage comes from both stat sets; nukeonhit destroys the
								// attacker after one blow.
								int dm = Kami.Inst.CalculateDmg(CollectStat(),enemy.CollectStat(),c.gameObject);
								c.SendMessage("Hit",dm);
								if(nukeonhit){									
									Instantiate(DeathParty,transform.position,transform.rotation); 
									Destroy(this.gameObject);
								}
							}
						}
						c.rigidbody.AddForce(move*atkforce, ForceMode.Impulse);
						// The attack sound plays only when the unit's parent is the room currently
						// shown.
						if(transform.parent == Kami.Inst.thecamotron.ThisRoom)
							AudioSource.PlayClipAtPoint(AtkSound,transform.position);
					}
					
				}
			}else{
				// A bad unit strikes any tagged, solid collider that is not another bad unit,
				// while it has a target.
				if(!c.isTrigger && !c.CompareTag("Untagged") && !c.CompareTag("BadGuy") && Target != null){
					SendMessage("SetAni","atk1",SendMessageOptions.DontRequireReceiver);
					atktime = 0;
					if(c.rigidbody != null){
						Vector3 move = c.transform.position - transform.position;
						move.y = 0;move.z = 0;
						move = move.normalized;
							
						if(c.CompareTag("Player")){
							// Same clinging as the good branch, but also turned 180 degrees
							// locally and with this script left enabled.
							if(attachandslow){
								c.SendMessage("Slow");
								
									Physics.IgnoreCollision(
										GetComponent<CapsuleCollider>(),
										c.GetComponent<CharacterController>().collider
									);
									
									rigidbody.useGravity = false;
									rigidbody.isKinematic = true;
								
									gameObject.layer = 11; // attached bad guy
								
									name = "Attached";
									
									attachpoint = new Vector3(
										Random.Range(-.2f,-.21f),
										Random.Range(-.3f,.1f),
										-.01f);	
									transform.parent = c.transform;
									
									transform.localPosition = attachpoint;
									transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
									
									
									gameObject.AddComponent<ParentFlip>();
									GetComponent<ParentFlip>().flicker = true;
									GetComponent<ParentFlip>().flickeramt = .01f;
								
								
								
									phase = 5;
									Target = c.gameObject;
									
							}else{
								//REGULAR
							Vector3 center = Vector3.zero;
							CapsuleCollider k = GetComponent<CapsuleCollider>();
							if(k != null){
								center = k.center;
							}
							
								RaycastHit hit = new RaycastHit();
								// The hit counts only if a masked line from the capsule centre to
								// just below the player reaches that player's collider first.
								if(Physics.Linecast(transform.position + center,c.transform.position+new Vector3(0,-.2f,0), out hit,hitmask) && hit.collider == c){

								
								
								PlayerMovement2 P = c.GetComponent<PlayerMovement2>();
								int dm = Kami.Inst.CalculateDmg(CollectStat(),P.CollectStat(),c.gameObject);
								// A damage of 0 is a block: no sap, talk, hit or inertia is
								// applied.
								if(dm > 0){ //Check if player has some armor.
									ApplySapPlayer(c);
									
									P.IHitYou(hittalk);
									
									c.SendMessage("Hit",dm);

									c.SendMessage("AddInertia",move*atkforce, SendMessageOptions.DontRequireReceiver);
									if(nukeonhit){									
										Instantiate(DeathParty,transform.position,transform.rotation); 
										Destroy(this.gameObject);
									}
									}else{//Block!
									}
								}
							}
							
						}else if(c.CompareTag("GoodGuy")){
							// Allies take damage without the line-of-sight check used for players.
							BadGuyMovement enemy = c.GetComponent<BadGuyMovement>();
							int dm = Kami.Inst.CalculateDmg(CollectStat(),enemy.CollectStat(),c.gameObject);
							
							Debug.Log("Good guy hit for: "+dm);
							
							c.SendMessage("Hit",dm);
							
							
							c.SendMessage("AddInertia",move*atkforce, SendMessageOptions.DontRequireReceiver);
							if(nukeonhit){									
									Instantiate(DeathParty,transform.position,transform.rotation); 
									Destroy(this.gameObject);
								}
						}
						
						// The impulse also reaches colliders that were spared or blocked; after a
						// strike the attack box is switched off until FixedUpdate turns it back
						// on.
						if(a){
							c.rigidbody.AddForce(move*atkforce, ForceMode.Impulse);
							if(AtkBox != null){
								AtkBox.SetActive(false);
							}
							if(Kami.Inst.intheroom(gameObject))
								AudioSource.PlayClipAtPoint(AtkSound,transform.position);
						}
					}
				}
			}
		}
		}
	}
	
	/// <summary>
	/// The room check is made before the 0.1 second delay, not after.
	/// </summary>
	public IEnumerator Crit(){
		if(Kami.Inst.intheroom(gameObject)){
			yield return new WaitForSeconds(0.1f);
			Instantiate(CritParty,transform.position,transform.rotation);
		}
	}
	
	
	
	/// <summary>
	/// Packs Str, Armor, Speed and dmg into the struct that Kami.Inst.CalculateDmg compares.
	/// </summary>
	public Kami.Stats CollectStat(){
		Kami.Stats Enemy;
		Enemy.str = Str;
		Enemy.def = Armor;
		Enemy.spd = Speed;
		Enemy.dmg = dmg;
		return Enemy;
	}
	
	void Special(){
		SendMessage("SetAni","special");
	}
	
	void Stop(){
		SendMessage("SetAni","idle");
	}
	
	void UnShot(){
		if(phase != 6){
			SendMessage("SetAni","walk");
		}
	}
	
	/// <summary>
	/// Takes a new target only when it has none, or the old one became inactive, and is neither
	/// attached nor confused; the agro sound plays only if not already chasing.
	/// </summary>
	void OnAgro(Collider c){
		if(!Peace && phase != 6){
			if(Target != null && !Target.active) Target = null;
			if(Target == null && phase != 5 && !Confusion){
				if(phase != 2)
					AudioSource.PlayClipAtPoint(AgroSound,transform.position);
				Target = c.gameObject;
				SendMessage("SetAni","walk",SendMessageOptions.DontRequireReceiver);
				phase = 2;
				GetTargetV();
			}
		}
	}
	
	/// <summary>
	/// Units that like a thing chase matching stuff, or any stuff when getstuff is set, but never
	/// interrupt an ongoing chase.
	/// </summary>
	void OnAgroStuff(Collider c){
		if(likesathing){
			if(getstuff || c.gameObject.name.Contains(thingilike)){
				if(phase != 6 && phase != 2){
					if(Target != null && !Target.active) Target = null;
					if(Target == null && phase != 5 && !Confusion){
						if(phase != 2)
							AudioSource.PlayClipAtPoint(AgroSound,transform.position);
						Target = c.gameObject;
						// Blocks shooting until ItemGet clears it.
						gonapickupmything = true;
						SendMessage("SetAni","walk",SendMessageOptions.DontRequireReceiver);
						phase = 2;
						GetTargetV();
					}
			}
			}
		}
	}
	
	/// <summary>
	/// Forced agro: replaces any current target, unless attached, in phase 6 or confused.
	/// </summary>
	public void AgroMe(GameObject p){
		if(phase != 5 && (phase != 6)&& !Confusion){
			Target = p;
			SendMessage("SetAni","walk",SendMessageOptions.DontRequireReceiver);
			phase = 2;
			GetTargetV();
		}
	}
	
	/// <summary>
	/// Attached units keep their target.
	/// </summary>
	void DeAgro(){
		if(phase != 5){
		Target = null;
		SendMessage("SetAni","walk",SendMessageOptions.DontRequireReceiver);
		phase = 1;
		}
	}
	
	/// <summary>
	/// Target must not be null; the result is a chase velocity of length ChaseSpeed.
	/// </summary>
	void GetTargetV(){
		
		
		
		float distToTarget=Vector3.Distance(Target.transform.position,transform.position);
		Vector3 targetdir=Target.transform.position; 
		
		CapsuleCollider C = Target.GetComponent<CapsuleCollider>();
		if(C != null){
			// Aims at the target's capsule centre scaled by its local scale rather than its pivot;
			// distance still uses the pivots.
			targetdir = targetdir + Vector3.Scale(C.center,Target.transform.localScale);
		}
		
		if(flying){
			chase = targetdir-transform.position;
		}else{
			// Ground units ignore height difference: target offset (3,5,4) gives direction
			// (3,0,4), normalised to (0.6,0,0.8) and scaled by ChaseSpeed 2 to (1.2,0,1.6).
			chase = new Vector3(targetdir.x,transform.position.y,targetdir.z)-transform.position;
		}
		// Too close, or fleeing, reverses only x, so the unit backs away sideways while still
		// closing on z.
		if(distToTarget < Keepaway || RUNAWAY){
			chase.x = -chase.x;
		}
		chase = chase.normalized*ChaseSpeed;
	}
	
	void SetTarget(GameObject t){
		AgroMe(t);
	}
	
	/// <summary>
	/// Any hit ends Peace; negative amounts are ignored entirely.
	/// </summary>
	IEnumerator Hit(int amount){
		Peace = false;
		if(amount >= 0){
			HP -= amount;
			
			
			// Reversing chase.x makes a struck chaser recoil until its next re-aim.
			if(Target != null && !facewhenatk){
				
				chase.x = -chase.x;
			}
			yield return new WaitForSeconds(0.1f);
			holditsugartits=false;
			if(Kami.Inst.intheroom(gameObject) || name == "Attached"){
				GameObject p = Instantiate(party,transform.position,transform.rotation) as GameObject;
				GameObject t = Instantiate(Kami.Inst.Damage,transform.position, Kami.Inst.transform.rotation) as GameObject;
				
				t.SendMessage("Set",amount);
				if(good)
					t.SendMessage("good");

				if(Kami.Inst.thecamotron.ThisRoom != null)
					p.transform.parent = Kami.Inst.thecamotron.ThisRoom.transform;
			}
			// died makes the drop and destroy run once even if more hits arrive before
			// destruction.
			if(HP <= 0 && !died){
				died = true;
				//DROP XP HERE
				if(xpobj != null){
					// Spawns XP orbs, one per point of XP, each thrown with a random sideways
					// impulse up to 4.
					for(int i = 1;i<=XP;i++){
						GameObject xp = Instantiate(xpobj,transform.position,transform.rotation) as GameObject;
						float RR = 4;
						xp.rigidbody.AddForce(new Vector3(Random.Range(-RR,RR),1f,Random.Range(-RR,RR)),ForceMode.Impulse);
						xp.transform.parent = transform.parent;
					}

				}
				
				
				GameObject TR = Kami.Inst.thecamotron.ThisRoom;
				
				// Above 100, each pass randomly drops a coin (10) or a gem (100). Gold 125 with a
				// gem roll leaves 25, which the next loop turns into two coins and the last loop
				// into 5 small coins.
				for(int i = 1;Gold>100;i++){
					int t = Random.Range(0,2);
					if(t == 0){
						Gold -= 10;
						GameObject g = Instantiate(Kami.Inst.coin,transform.position,transform.rotation) as GameObject;
						g.transform.parent = TR.transform;
					}else{
						Gold -= 100;
						GameObject g = Instantiate(Kami.Inst.gem,transform.position,transform.rotation) as GameObject;
						g.transform.parent = TR.transform;
					}
					
				}
				
				// Stops at 10 or below: Gold of exactly 100 gives nine coins, then ten small
				// coins.
				for(int i = 1;Gold>10;i++){
					Gold -= 10;
					GameObject g = Instantiate(Kami.Inst.coin,transform.position,transform.rotation) as GameObject;
					g.transform.parent = TR.transform;
				}
				
				// One small coin for each gold left, so Gold of n drops n small coins; Gold of 0
				// drops none.
				for(int i = 0;i<Gold;i++ ){
					GameObject g = Instantiate(Kami.Inst.coinsmall,transform.position,transform.rotation) as GameObject;
					g.transform.parent = TR.transform;
				}
				
				if(DropItem.Length > 0){
	
					// Random.Range excludes the upper bound, so droprareness 10 rolls 0 to 9 and
					// drops on 0 to 5, six times in ten; droprareness 1 always drops.
					int la = Random.Range(0,droprareness);
					
					if(la <= 5){
						int t = Random.Range(0,DropItem.Length);
							GameObject f = Instantiate(DropItem[t],transform.position,transform.rotation) as GameObject;
							
							f.transform.parent = transform.parent;
					}
				}
				
				// Every held item is woken at the death spot, handed to the room and told it was
				// dropped by a monster.
				foreach(GameObject item in inventory){
					Debug.Log("Monster Drop");
					item.SetActive(true);
					item.transform.position = transform.position;
					item.transform.parent = transform.parent;
					item.GetComponent<DropWhat>().MonsterDrop();
				}
				
				
				if(Kami.Inst.intheroom(gameObject)){
				AudioSource.PlayClipAtPoint(diesound,transform.position);
				GameObject d = Instantiate(DeathParty,transform.position,transform.rotation) as GameObject;
				if(Kami.Inst.thecamotron.ThisRoom != null)
					d.transform.parent = Kami.Inst.thecamotron.ThisRoom.transform;
				}else{
					Debug.Log("Not In Room");
				}
				// Destroy takes effect at the end of the frame, so the cleanup below still runs on
				// this object.
				Destroy(this.gameObject);
				// Balances the MonsterPlus sent from Start.
				if (transform.parent != null && transform.parent.parent != null) {
						transform.parent.parent.SendMessage("MonsterMinus",SendMessageOptions.DontRequireReceiver);
				}
				// A clinging unit frees its host from the slow when it dies.
				if(Target != null && phase == 5){ //its over boy!! ;)
					Target.SendMessage("unSlow");
				}
				// An orb drops only while some object is tagged Ghost, and never from good units
				// or ones with noOrb.
				if(GameObject.FindGameObjectsWithTag("Ghost").Length > 0 && !good && !noOrb){
					GameObject o = Instantiate(Kami.Inst.orb,transform.position,transform.rotation) as GameObject;
					o.transform.parent = Kami.Inst.thecamotron.ThisRoom.transform;
				}
			}else{
				// A surviving unit turns on the nearest valid foe, which may replace its current
				// target.
				if(renderer.isVisible){
					AudioSource.PlayClipAtPoint(hurtsound,transform.position);
				}
				FindNearestTarget();
			}
			
		}
	}
	/// <summary>
	/// Routes damage through the Hit message.
	/// </summary>
	void Hurt(int amount){
		SendMessage("Hit",amount);
	}
		
	/// <summary>
	/// Only units in the current room react; the huge ChaseDistance keeps the chase from being
	/// dropped for range.
	/// </summary>
	void Smellsbad(GameObject deltit){
		if(Kami.Inst.intheroom(gameObject)){
		ChaseDistance = 1000;
		Target = deltit;
		phase = 2;
		}
	}
	
	/// <summary>
	/// Starts from a distance of 10000; if nothing qualifies, Target is left as it was but the
	/// phase still becomes chase.
	/// </summary>
	void FindNearestTarget(){
		if(phase != 5 && phase != 6){
			if(good){
				float distance = 10000;
				GameObject[] g = GameObject.FindGameObjectsWithTag("BadGuy");
					RaycastHit hit = new RaycastHit();
				foreach(GameObject  t in g){
					// A foe counts when the line to it hits nothing, or first hits a unit of this
					// side.
					bool hist = Physics.Linecast(t.transform.position,this.transform.position,out hit);
					if(!hist || hit.collider.CompareTag("GoodGuy")){
						float dist = Vector3.Distance(transform.position,t.transform.position);
						if(dist < distance){
							distance = dist;
							Target = t;
						}
					}
				}
				phase = 2;
			}else{
				float distance = 10000;
				GameObject[] p = GameObject.FindGameObjectsWithTag("Player");
					RaycastHit hit = new RaycastHit();
				foreach(GameObject  t in p){
					bool hist = Physics.Linecast(t.transform.position,this.transform.position,out hit);
					if(!hist || hit.collider.CompareTag("BadGuy")){
					float dist = Vector3.Distance(transform.position,t.transform.position);
					if(dist < distance){
						distance = dist;
						Target = t;
					}
					}
				}
				// Allies are checked without any line-of-sight test and share the same running
				// distance, so a nearer ally beats the nearest player.
				GameObject[] g = GameObject.FindGameObjectsWithTag("GoodGuy");
				foreach(GameObject  t in g){
					float dist = Vector3.Distance(transform.position,t.transform.position);
					if(dist < distance){
						distance = dist;
						Target = t;
					}
				}
				phase = 2;
			}
		}
	}
	
	/// <summary>
	/// Registers this unit as a minion of f.
	/// </summary>
	void SetFather(GameObject f){
		f.SendMessage("AddMinion",this.gameObject,SendMessageOptions.DontRequireReceiver);
	}
	
}
