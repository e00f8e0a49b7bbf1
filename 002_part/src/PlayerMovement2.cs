/*
 * Drives one player's character each frame. It reads that player's axes and buttons, whose names
 * end in num. Two downward sphere casts decide landing and grounded state. It builds a move from
 * speed, gravity, jump, inertia and step pushes, then applies it through the CharacterController.
 * Item bonuses (the plus fields) and hat bonuses (the plush fields) feed speed, jump, strength,
 * defence and light, and stat changes are written to the status labels by UpdateStatusX. Private
 * handlers such as Hit, Slow, Confused and AddInertia are reached through Unity messaging. Dying
 * turns the player into a ghost until enough orbs are eaten.
 */
using UnityEngine;
using System.Collections;

public class PlayerMovement2 : MonoBehaviour {
	
	public int rank;
	
	public string uid;
	public string num;
	/// <summary>
	/// Slow penalty. It is subtracted from the speed and jump bonus sums at a quarter weight. Slow
	/// and unSlow move it in steps of 4, so each slow costs 1 speed and 1 jump, and unSlow undoes
	/// exactly one Slow.
	/// </summary>
	public float islow;
	
	bool dojump;
	float grav;
	
	CapsuleCollider CC;
	CharacterController Con;
	
	public GameObject Feets;
	bool statswitch;
	
	
	/// <summary>
	/// Length of the cast for the grounded test, which resets gravity and inertia. scstepoff is the
	/// length of the cast that sets canjump. With the defaults (.65 and 1), jumping is allowed
	/// slightly before the player counts as grounded.
	/// </summary>
	public float groundcast = .65f;
	public float castsize = .12f;
	
	Vector2 lastdir = new Vector2();
	
	public bool boy;
	
	bool hithead;
	
	bool attack;
	bool attack2;
	bool atkup;
	float attacktime;
	
	public GameObject HeldItem;
	
	public LayerMask mask;
	
	public AudioClip speedup;
	
	public AudioClip land;
	
	public GameObject landpoof;
	
	public float scstepoff = 1f;
	
	/// <summary>
	/// Charge window in seconds. chargetime counts up to c2, power is recorded only after c1, and
	/// both chargepowah and the move slowdown map chargetime from c1..c2 onto 0..1.
	/// </summary>
	public float c1= 1f;
	public float c2 = 5f;
	
	RaycastHit hit;
	
	
	public bool freezesucka;
	
	bool canjump;
	
	bool movedonce;
	
	public bool chargeing;
	public float chargetime;
	
	public GameObject chargeparty;
	
	bool poweredup;
	float lastpower;
	
	
	bool runnin;
	bool ran;
	float runcool;
	
	float thisjump;
	
	/// <summary>
	/// Vertical fall speed. It drops by 9 per second while airborne, is capped at -30 and is zeroed
	/// on landing.
	/// </summary>
	public float Gravity;
	/// <summary>
	/// Carried velocity. It is averaged with the input move each frame and eased back toward it;
	/// Shove, Thrust, AddInertia and collisions with other players add to it.
	/// </summary>
	Vector3 Inertia;
	
	public float inertiafalloff = 10f;
	
	
	public float steptime = .2f;
	
	
	public float maxVelocityChange = 2.0f;
	
	CollisionFlags CFlag;
	
	private bool moveable = true;
	
	public float  speed =3.0f;
	public float  jumppower = 0.15f;
	public float jumpmult = 4f;
	
	private bool grounded = true;
	
	/// <summary>
	/// Used by XPMax, so the XP needed to pass a level is level^1.5*20.
	/// </summary>
	private int level =1;
	
	public int MaxHP = 15;
	public int HP = 15;
	public int STR = 14;
	public int STRMAX = 14;
	
	public int jumpplus;
	public int strplus;
	public int speedplus;
	public int defplus;
	
	public int jumpplush;
	public int strplush;
	public int speedplush;
	public int defplush;
	
	public float lightplus;
	public float lightplush;
	
	public float bright = 0.1f;
	
	public float pstep = 4f;
	
	private float facing = 1f;
	
	private Vector3 SpawnPoint;
	
	public bool Confusion;
	public float ConfusionTime;
	float confusiontimer;
	
	public int XP;
	
	public int DiedOnLvl =-1;
	
	public Light mylight;
	
	public GameObject party;
	public GameObject DeathParty;
	public GameObject CritParty;
	public AudioClip hurtsound;
	public AudioClip diesound;
	
	public string LastHitBy = "...Did Nothing";
	
	public GameObject Room;
	
	public bool LeftTavern;
	
	private Inventory MyInventory;									
	
	
	public int Gold;
	
	public TweenAlpha Status;
	
	public UILabel namel;
	public UILabel hpl;
	public UILabel defl;
	public UILabel strl;
	public UILabel xpl;
	public UILabel goldl;
	public UILabel orb;
	
	public string playername;
	
	public int def;
	
	
	public GameObject LvlEffect;
	
	public bool asleep;
	float sleeptimer;
	float sleepfor;
	
	public GameObject SleepZ;
	
	public GameObject GhostParty;
	
	float ghostfadein;
	
	public bool ghost;
	
	public float ghostspeed;
	public float ghostjump;
	float preghostjump;
	float preghostspeed;
	
	public Material GhostMat;
	public Material preGhostMat;
	
	public int lastgold;
	
	public int orbs;
	public int orbmax;
	
	bool dostep;
	float thisstep;
	
	public bool InADoor;
	
	
		void unSlow(){
	islow-=4;
	
}

	void Slow(){
	islow+=4;
	
}
	
	/// <summary>
	/// The floor of 0.5 keeps a large negative change from stopping or reversing the player.
	/// </summary>
	void ChangeSpeed(float s){
	speed+=s;
		if(speed<0.5f){speed=0.5f;}
}	
	
	
	

    // Use this for initialization
    void Start () {
		// Saved name for this player slot; the current value is the fallback when nothing is
		// stored.
		playername = PlayerPrefs.GetString("plrname"+num,playername);		
		
		GhostParty.particleEmitter.emit = false;
		SleepZ.particleEmitter.emit = false;
		
		SpawnPoint = transform.position;
		 CC = gameObject.GetComponent<CapsuleCollider>();
		 Con = gameObject.GetComponent<CharacterController>();
		// Must start true, or the first Use press would be ignored by the atkup check in Update.
		atkup = true;
		
		MyInventory = GetComponent<Inventory>();
		
		UpdateStatusX();
		
		orb.gameObject.SetActive(false);
		orb.text = "0/10";
		// Ten orbs bring back the first ghost; Resurect raises this by 3 each time.
		orbmax = 10;
		
		// The panel starts hidden, matching statswitch being false, so the first StatsOn toggle
		// shows it.
		Status.alpha=0f;
	}
	
	void SetName(){
		playername = PlayerPrefs.GetString("plrname"+num,playername);
		namel.text = playername;
		
		
	}
	
	/// <summary>
	/// statswitch guards the toggle so repeated calls from Die or Resurect cannot flip the panel
	/// back.
	/// </summary>
	void StatsOn() {
		if(!statswitch){
		Status.Toggle();
		statswitch = true;
		}
	}
	
	void StatsOff() {
		if(statswitch){
		Status.Toggle();
		statswitch = false;
		}
	}
	
	
	
		/// <summary>
		/// Returns 1 plus how far the last recorded charge got between c1 and c2, then clears it so
		/// each charge is read once. With c1=1, c2=5 and a 3 s hold, the result is 1.5. A hold
		/// shorter than c1 never sets lastpower, so it gives 1.
		/// </summary>
		public float chargepowah()
	{
		
		float p = lastpower;
		
		lastpower = 0f;
				
		return Mathf.InverseLerp(c1,c2,p)+1f;
		
	}	
	
    void FixedUpdate () {
			// Cleared every physics step, so it reads true only if something sets it again after
			// that.
			InADoor = false;
	}
	
	void Update () {
		
		// Nothing below runs while paused or while freezesucka is set, so timers, charging and
		// gravity all stop.
		if(!Kami.Inst.Paused && !freezesucka){
		
		// _______________________________________________________________________
		// Sees if the player is in a charging state and adds counter if it is
		// release it to active the 2nd attack
		if(ghost){chargeing =false;}
		
		// chargetime stops rising at c2. lastpower and the effects update only past c1, and
		// poweredup makes the sound start once per charge.
		if(chargeing){if(chargetime<c2){chargetime+=Time.deltaTime;
				
			if(chargetime>c1){
				
				lastpower = chargetime;
				
			if(!poweredup){poweredup = true;chargeparty.audio.Play();}	
				
				
				chargeparty.audio.pitch = Mathf.Lerp(0.1f,0.5f,Mathf.InverseLerp(c1,c2,chargetime));
				chargeparty.audio.volume = Mathf.Lerp(0.3f,0.1f,Mathf.InverseLerp(c2-1f,c2,chargetime));
				chargeparty.particleEmitter.maxEmission = chargetime*10f;
				chargeparty.particleEmitter.emit = true;
				}
			}}
		
		
			
		
		
		
		//__________________________________________________
		//See if player is ON the ground.. not IN it...
		Vector3 origin = transform.position;
		// The controller is off during the casts and is turned back on only once movedonce is set.
		// Until the first positive vertical input, Con.Move below is skipped.
		Con.enabled = false;
		
		           // Reaching this range from the air plays the landing sound and puff, resets the
		           // feet animation, then allows jumping.
		           if (Physics.SphereCast(origin,castsize,-Vector3.up,out hit, scstepoff, mask.value))
                 {       if(!canjump&& !ghost){   AudioSource.PlayClipAtPoint(land,transform.position);
					Instantiate(landpoof,transform.position,transform.rotation);
					
					if(lastdir.x==0 && lastdir.y==0){
						Feets.SendMessage("SetAni","idle");
					} else {
						Feets.SendMessage("SetDir");
					}
					
					}
			
					canjump = true;
				}
		else 	canjump = false; 
		
		
		
		
		//__________________________________________________
		//Ground Check
		
		           if (Physics.SphereCast(origin,castsize,-Vector3.up,out hit, groundcast, mask.value))
                 {      if(!grounded){ Gravity =0;  
					// Landing clears the remaining jump push and inertia so no fall speed carries
					// over.
					thisjump=0f;
					Inertia = Vector3.zero;
					
					if(lastdir.x==0 && lastdir.y==0){
						Feets.SendMessage("SetAni","idle");
					} else {
						Feets.SendMessage("SetDir");
					}
					
					}
					
                     grounded = true;
  
                 }
                 else
                 {   
                     grounded = false;
  
                 }
	
	
	// Hit head
	
	
	
	
	if(movedonce){CC.enabled = true;
					Con.enabled = true;}
	
	
	
	// OnCollisionStay sets hithead when a contact faces down; this cancels the jump push and
	// upward inertia.
	if(hithead){
	thisjump=0f;
		Inertia.y = 0f;
		
		hithead = false;
	}
	
	
		// WakeUp runs once sleeptimer reaches sleepfor. While asleep no input is read, so f and s
		// stay zero.
		if(asleep){
		
		sleeptimer+=Time.deltaTime;
		
		if(sleeptimer>=sleepfor){WakeUp();}
		
	} else {
		
		
		
	}
		
		
	//_____________________________________________________
	//Movement
		
		
		Vector2 finaldir = new Vector2(0f,0f);
		
		float f = 0;
		float s = 0;
		
		
		// Ghosts can always move, whatever moveable was.
		if(ghost){
			moveable =true;
		}
		
		
		if(!asleep){
		 f = cInput.GetAxis("vert"+num);
		 s = cInput.GetAxis("horz"+num);
			
			
			if(!ghost){
			
			 // Releasing Use ends the item action and resets charging, its particles, its sound
			 // and poweredup.
			 if(cInput.GetButtonUp("Use"+num)){
				 atkup = true;
				 HeldItem.SendMessage("DeActivate",SendMessageOptions.DontRequireReceiver);
				 
				 chargeing = false;
				chargetime = 0f;
				 
				chargeparty.particleEmitter.maxEmission = 0f;
				chargeparty.particleEmitter.emit = false;
				 chargeparty.audio.Stop();
				 
				 poweredup=false;
				 
			 }
			 
			 
			 // atkup blocks a new press until Use is released or the player wakes. Charging starts
			 // only for a SwingItem whose attack flag is false.
			 if(cInput.GetButtonDown("Use"+num) && atkup){
				if(HeldItem != null){ 
			 	atkup = false;
					
					 HeldItem.SendMessage("Activate",SendMessageOptions.DontRequireReceiver);
					
					 SwingItem SI = HeldItem.GetComponent<SwingItem>();
					
					if(SI != null && !SI.attack){
					chargeing = true;
					lastpower = 0f;
					chargetime = 0f;}
			 }}		
			
			}
			
			
			if(moveable){
				
				if( cInput.GetButtonDown("Jump"+num) && canjump){
					dojump=true;
					
					if(!ghost){
					Feets.SendMessage("SetAni","jump");
					}
				}
				
				  // Letting go of Jump halves the remaining jump push, so short taps give lower
				  // jumps.
				  if(cInput.GetButtonUp("Jump"+num)){
				  thisjump = thisjump*0.5f;
				}
				
				
			
			
			}
		
		}
		
		//Gen Direction
		
		
		
		
		if(Confusion){
			// Confusion adds drifting sin/cos offsets to the raw inputs until the timer passes
			// ConfusionTime, then clears itself.
			confusiontimer +=Time.deltaTime;
			
			if(confusiontimer> ConfusionTime){
			Confusion = false;
				confusiontimer =0f;
			}
			
			f -= Mathf.Sin(confusiontimer*2f);
			s += Mathf.Cos(confusiontimer);
			
		}
		
		
		finaldir.x = s;
		finaldir.y = f;
		
		
		
		// The inputs are reduced to -1, 0 or 1 for facing and animation; the move vector below
		// still uses the raw f and s. Moving right turns the model 180 degrees.
		if(finaldir.x >0 ){finaldir.x =1;
			transform.rotation = Quaternion.Euler(0,180,0);}
		else if(finaldir.x <0){finaldir.x =-1;
			transform.rotation = Quaternion.Euler(0,0,0);}
		
		if(finaldir.y >0){finaldir.y =1;movedonce = true;}
		else if(finaldir.y <0){finaldir.y =-1;}
		
		
		// Animation messages go out only when the reduced direction changes, not every frame.
		if(!ghost){
		if(lastdir.x != finaldir.x){
			
			senddir(finaldir);
			
		} else if(lastdir.y != finaldir.y){
			
			
			senddir(finaldir);
			
		}}
		
		lastdir = finaldir;
		
		
		
		
		
		if(finaldir.x !=0){
		facing = finaldir.x;
		}
		
		
		//Final Move
		
		Vector3 finalmove = new Vector3(0f,0f,0f);
		
		
		 // Example: after 1 s in the air Gravity is -9; it reaches the -30 cap after about 3.3 s.
		 if(!grounded){
		
		 Gravity -= Time.deltaTime*9;
			if(Gravity<-30){Gravity =-30;}
		
		 }
		
		else {Inertia.y =0;}
		
		
		finalmove.y =  Gravity;
		
		float heropower = 0;
		
		// The result is speed + (speedplus+speedplush-islow)*.25, clamped to 0..1000, times a
		// factor that falls from 1 to 0.5 as chargetime goes from c1 to c2. With speed 3, a +2
		// item bonus and no slow, that gives 3.5, or 1.75 fully charged. The input is normalized
		// so diagonals are not faster, and vertical input maps to -z.
		Vector2 v2 = (new Vector3(s,-f).normalized * Mathf.Clamp( 
			
			( speed+heropower+((speedplus+speedplush-islow)*.25f)),0f,1000f 
			
			))
			*Mathf.Lerp(1f,0.5f,Mathf.InverseLerp(c1,c2,chargetime)) ;
		
		// Depth movement is 30% faster than sideways movement.
		v2.y = v2.y*1.3f;
		finalmove.x = v2.x;
		finalmove.z = v2.y;
		
		
		
		
		
		//Jump
		
		if(dojump){
			
			
		// With jumppower 0.15 and a +2 jump bonus, the push is 0.65; it is halved while charging.
		thisjump = (jumppower + ((jumpplus+jumpplush-islow)*.25f)); 
		
		if(chargeing)thisjump = thisjump*0.5f;
			
		dojump = false;
		
		
		}
		
		// Averaging with Inertia halves plain input speed and blends in shoves; the jump and step
		// pushes are added after, unhalved.
		Vector3 movement = (finalmove + Inertia)/2f;
		
		movement.y+=thisjump;
		
		
		 // step() starts an upward push of pstep that lasts steptime seconds.
		 if(dostep){
			
			thisstep+=Time.deltaTime;
			
			if(thisstep>steptime){dostep = false;}
			
			movement.y += pstep;
			}
		
		
		if(Con.enabled){
		CFlag = Con.Move(movement*Time.deltaTime);}
		 
		
		// Inertia eases toward this frame's move at inertiafalloff per second, and the jump push
		// decays toward zero.
		Inertia = Vector3.Lerp(Inertia,finalmove,Time.deltaTime*inertiafalloff);
			thisjump=Mathf.Lerp(thisjump,0f,Time.deltaTime);
		
		}
	}
	
	void OnCollisionStay(Collision c){
        foreach (ContactPoint contact in c.contacts) {
			
			// A contact normal pointing down means the player hit something above.
			if(contact.normal.y <-.5){hithead = true;}
			
		}
		
				
	}
									
	
	void AddInertia( Vector3 v){
		Inertia +=v;
	}
	
	
	
	void OnControllerColliderHit(ControllerColliderHit hit){
		 
        Rigidbody body = hit.collider.rigidbody;
		 
		// Walking into another player passes half the move direction to it as inertia.
		if(hit.gameObject.CompareTag("Player")){
			hit.gameObject.SendMessage("AddInertia",hit.moveDirection*0.5f);
		}
		
		 
        // no rigidbody
        if (body == null || body.isKinematic) {return; }	
			
		
        // We dont want to push objects below us
		 if (hit.moveDirection.y < -0.3){return;}
		
       

        // Calculate push direction from move direction,
        // we only push objects to the sides never up and down
		
        body.velocity = hit.moveDirection * ((STR+strplus+strplush)/5) / body.mass; 
		
		// The velocity set above uses integer division, so total strength 14 gives 14/5 = 2 before
		// dividing by mass. The clamp then caps the push speed at 2.
		body.velocity = Vector3.ClampMagnitude(body.velocity,2);
    }
	
	void senddir(Vector2 d){
		
		if(!ghost){
		if(d.x == 0 && d.y ==0){	
		gameObject.SendMessage("SetAni","idle");
			Feets.SendMessage("SetAni","idle");
		} else {
		
		Feets.SendMessage("SetDir");
			Feets.SendMessage("SetAni","walk");
			
		}
		
		}
		
	}
	
	void UnShot(){
		
		if(!ghost){
		gameObject.SendMessage("SetAni","idle");
		}
		moveable = true;
		
	}
	
	public void Thrust(float amount){
		
		// This sets, rather than adds, horizontal inertia in the facing direction. The slow
		// penalty reduces it by islow*.25, and it never goes below 0.
		Inertia.x = facing * Mathf.Clamp(amount+(-islow*.25f) ,0f,1000f);
	}
	
	public void Shove(Vector3 amount){
		
		Inertia += amount;
	}
	
	/// <summary>
	/// Equipping an item without stats clears the item bonuses but keeps the hat bonuses.
	/// </summary>
	public void SetCurrentItem(GameObject ci){
		HeldItem = ci;
		
		lightplus=0f;
		SetLight();
		
		jumpplus=0;
		strplus=0;
		speedplus=0;
		defplus=0;
		UpdateStatusX();
	}
	
	public void SetCurrentItemPlus(GameObject ci, int j,int st,int sp,int def,float light){
		HeldItem = ci;
		
		
		
		lightplus=light;
		
		SetLight();
		
		jumpplus=j;
		strplus=st;
		speedplus=sp;
		defplus=def;
		UpdateStatusX();
	}
	
	/// <summary>
	/// Hat bonuses live in the plush fields, so changing hats never clears item bonuses; NoPlus
	/// clears both sets.
	/// </summary>
	public void SetCurrentHatPlus(int j,int st,int sp,int def,float light){
		lightplush=light;
		
		SetLight();
		
		jumpplush=j;
		strplush=st;
		speedplush=sp;
		defplush=def;
		UpdateStatusX();
	}
	
	public void SetLight(){
		
		// Intensity is the summed light clamped to 0..0.2, and range is 2 plus the same sum. For
		// example, bright 0.1 plus 0.3 gives intensity 0.2 and range 2.4.
		mylight.intensity =Mathf.Clamp(lightplus+lightplush+bright,0f,0.2f);
		mylight.range =2+lightplus+lightplush+bright;
		
	}
	
	public void NoPlus(){
		lightplus = 0f;lightplush = 0f;SetLight();
		
		jumpplush=0;
		strplush=0;
		speedplush=0;
		defplush=0;
		
		jumpplus=0;
		strplus=0;
		speedplus=0;
		defplus=0;
		UpdateStatusX();
	}
	
	/// <summary>
	/// Negative amounts heal, as WakeUp's -1 does, and are capped at MaxHP. Ghosts take nothing. A
	/// living player whose HP is already below zero is sent to Die again.
	/// </summary>
	void Hurt(int amt){
		
		
		
		if(!ghost && HP>0){
			
			
		HP-=amt;
			
			
			
			if(HP>MaxHP)HP = MaxHP;
		
			if(HP <= 0){Die();}
			
			
			hpl.text = HP+" ("+MaxHP+")";
			
			hpl.GetComponent<TweenColor>().Toggle();
		} else if(!ghost && HP<0){
			
			Die();
			
			hpl.text = HP+" ("+MaxHP+")";
		}
	}
	
	void Confused(float t){
		
		Confusion = true;
		confusiontimer = 0f;
		ConfusionTime = t;
	}
	
	public void SetRoom(GameObject r){Room = r;}
	
	/// <summary>
	/// Spawns the damage number, hit particles and sound, then applies the damage through Hurt.
	/// </summary>
	void Hit(int amt){
		
		if(!ghost){
			
		GameObject g = Instantiate(Kami.Inst.Damage,transform.position,Kami.Inst.transform.rotation) as GameObject;
			
			g.SendMessage("Set",amt);
			g.SendMessage("us");
			
			GameObject o = Instantiate(party,transform.position,transform.rotation) as GameObject;
			
			AudioSource.PlayClipAtPoint(hurtsound,transform.position);
			
		Hurt(amt);
		
		}
	}
	
	public void IHitYou(string n){LastHitBy = n;}
	
	/// <summary>
	/// speed and islow are truncated to int before summing, so a speed of 3.9 counts as 3.
	/// </summary>
	public Kami.Stats CollectStat(){
		
		return new Kami.Stats{str=STR+strplus+strplush


			,def=defplush+defplus+def
			,spd=(int)speed + speedplus+speedplush
			-(int)islow};
	}
	
	/// <summary>
	/// Started as a coroutine; the crit particles appear 0.1 s after the call.
	/// </summary>
	public IEnumerator Crit(){
		
		yield return new WaitForSeconds(0.1f);
		
		
		GameObject cpoof =Instantiate(CritParty,transform.position,transform.rotation) as GameObject;
	}
	
	
	
	public void JumpUp(int amt){jumppower+=amt;}
	
	/// <summary>
	/// lastgold keeps the total from before this gain.
	/// </summary>
	public void GetGold(int amt){
		
		lastgold = Gold;
		
		Gold+=amt;
		
		goldl.text = Gold.ToString();	
		
		goldl.GetComponent<TweenColor>().Toggle();
	}
	
	public void UpdateStatusX(){
		
		namel.text = playername;
		
		hpl.text = HP+" ("+MaxHP+")";
		
		defl.text= (def+"+"+defplus+"+"+defplush).ToString();
		
		SwingItem SI = null;
		
		// With a SwingItem held, the middle strength figure adds that item's attack box damage to
		// the item bonus.
		if(MyInventory.CurrentItem != null){
		SI = MyInventory.CurrentItem.GetComponent<SwingItem>();}
		
		if(SI == null){
		strl.text= (STR+"+"+strplus+"+"+strplush).ToString()+" ("+STRMAX+")";
		} else {
		strl.text= (STR+"+"+(SI.AttackBox.GetComponent<attackbox>().Dmg+strplus).ToString()+"+"+strplush).ToString()+" ("+STRMAX+")";
		}
		
		
		
		xpl.text = XP+"/"+(int)(Mathf.Pow(level,1.5f)*20);
		
		goldl.text = Gold.ToString();
		
	}
	
	/// <summary>
	/// The threshold for the current level, truncated: level 1 gives 20, level 2 gives 56, level 3
	/// gives 103.
	/// </summary>
	public int XPMax(){
		
		return (int)(Mathf.Pow(level,1.5f)*20);
		
	}
	
	/// <summary>
	/// XP is cumulative and never reset, so one gain can cross several thresholds. At level 1 with
	/// XP 60, the loop passes 20 and then 56, ending at level 3. Each level adds 10 MaxHP, 10 HP, 5
	/// STR and 10 STRMAX.
	/// </summary>
	public void XPup(int amt){
		
		XP+=amt;
		
		while(XP > XPMax()){
			
			level++;
			MaxHP +=10;
			HP += 10;
			STR +=5;
			STRMAX +=10;
			UpdateStatusX();
			
			Debug.Log("LEVELUP!!!!!!!!!!!!!!!!!!");
			
			//LVL UP
			
			GameObject LVL = Instantiate(LvlEffect,transform.position,transform.rotation)as GameObject;
			
			LVL.transform.parent = transform;
		}
		
		xpl.text = XP+"/"+(int)(Mathf.Pow(level,1.5f)*20);
		
		xpl.GetComponent<TweenColor>().Toggle();
	}
	
	/// <summary>
	/// Level is lowered first so the loop tests the previous threshold. Each further drop removes
	/// one level's stats, and one level is added back at the end. Example: level 3 with XP 60
	/// losing 10 leaves XP 50, which is below 56, so the player ends at level 2 with one level's
	/// stats removed.
	/// </summary>
	public void XPdwn(int amt){
		
		XP-=amt;
		level--;
		
		while(level > 0 && XP < XPMax()){
			
			level--;
			MaxHP -=10;
			HP -= 10;
			STR -=5;
			STRMAX -=10;
			UpdateStatusX();
			
			Debug.Log("LEVELDOWN!!!!!!!!!!!!!!!!!!");
		}
		
		level++;
		
		xpl.text = XP+"/"+(int)(Mathf.Pow(level,1.5f)*20);
		
		xpl.GetComponent<TweenColor>().Toggle();
	}
	
	
	/// <summary>
	/// Starts a sleep of l seconds; Update counts it and calls WakeUp.
	/// </summary>
	public void GotheFucktoSleep(float l){
		
		
		sleeptimer = 0f;
		sleepfor = l;
		
		asleep = true;
		
		
		SleepZ.particleEmitter.emit = true;
	}
	
	/// <summary>
	/// Waking heals 1 HP through Hurt and re-arms the Use button.
	/// </summary>
	public void WakeUp(){
		asleep =false;
		
		SleepZ.particleEmitter.emit = false;
		
		Hurt(-1);
		
		atkup = true;
	}
	
	/// <summary>
	/// Ghosts cannot die again. The tag changes before the Player search, so only other living
	/// players are counted. If one remains, this player becomes a ghost; otherwise the whole object
	/// is deactivated.
	/// </summary>
	public void Die(){
		
		if(!ghost){
		
		
		chargeing = false;
		if(chargeparty.audio.isPlaying){chargeparty.audio.Stop();}
		
		gameObject.tag = "Ghost";
		
		gameObject.layer =12;
		
		DiedOnLvl = Kami.Inst.Floor;
		
		lastgold = Gold;
		
		
		
		
		gameObject.GetComponent<Inventory>().DropEverything();
		
		Instantiate(DeathParty,transform.position,transform.rotation);
		
		
		StatsOff();
		
		orb.gameObject.SetActive(true);
		orb.text = "[00FFFF]*[-]"+orbs+"/"+orbmax;
		
		AudioSource.PlayClipAtPoint(diesound,transform.position);
		
		
		
		if(GameObject.FindGameObjectsWithTag("Player").Length>0){
			
			SendMessage("SetAni","ghost");
			
			Feets.SetActive(false);
			
			
			// Kept so Resurect can restore them.
			preghostspeed = speed;
			preghostjump = jumppower;
			
			speed = ghostspeed;
			jumppower = ghostjump;
			
			ghost = true;
			
			
			renderer.material = GhostMat;
			
			ghostfadein = 0f;
			
			moveable = true;
			
			// A ghost keeps 1 HP, and Hurt ignores ghosts.
			HP = 1;
				
			GhostParty.particleEmitter.emit = true;
			
		} else {
			
			gameObject.SetActiveRecursively(false);
			
		}
		
		NoPlus();
			
		Kami.Inst.cam.SendMessage("RefreshPlayers");
		}}
	
	/// <summary>
	/// Reverses Die by restoring the tag, layer, feet, stats panel, speed, jump and material, and
	/// adds 3 to the orbs needed next time.
	/// </summary>
	public void Resurect(){
		
		GhostParty.particleEmitter.emit = false;
		
		gameObject.tag = "Player";
		gameObject.layer =8;
		
		Debug.Log("Resurect");
		
		Feets.SetActive(true);
		
		StatsOn();
		
		orb.gameObject.SetActive(false);
		orbmax +=3;
		
		speed =preghostspeed;
		jumppower = preghostjump;
		
		renderer.material = preGhostMat;
		
		ghost = false;
			
		Kami.Inst.cam.SendMessage("RefreshPlayers");
		
		UpdateStatusX();
		
		SendMessage("SetAni","idle");
	}
	
	/// <summary>
	/// Once orbs reaches orbmax, the count resets and the player resurrects. orbmax is 10 at start,
	/// so the second revival takes 13.
	/// </summary>
	public void EatOrb(){orbs++;
		
				orb.text = "[00FFFF]*[-]"+orbs+"/"+orbmax;
		
		if(orbs>=orbmax){orbs=0;
			
			Resurect();
		}
	}
	
	public void step(){
		dostep = true;
		thisstep=0f;
		}
	

	
	
}
