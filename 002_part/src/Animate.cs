/*
 * Animates a sprite-sheet texture by moving the material's UV offset through the frames of the
 * active Ani clip, and fires the per-frame events that clip asks for. SetAni picks a clip by child
 * name under "Ani". LateUpdate advances the timer t, steps index once every speed seconds, runs
 * sound, spawn, shake, step and activation events, wraps index into start..end, and writes the
 * offset to the main, second and bump textures and to AlsoAnimate. Charge holds a clip on its
 * start frame until Swing releases it, and weaponsync clips drive the parent's Animate timer.
 * FixedUpdate applies the step that LateUpdate queued.
 */
using UnityEngine;
using System.Collections;

public class Animate : MonoBehaviour {
	
	//set columns and rows of the tiles in Texture
	public int uvAnimationTileX;
	public int uvAnimationTileY;

	private Transform Animations;
	
	public GameObject[] AlsoAnimate;
	
	public bool andbump;
	public bool andsecondmat;
	
	public Vector2 size; 

	private int index = 0;
	private Ani MyAni;
	
	private float t = 0;
	
	private bool emote = false;
	
	private bool ghost;
	
	private bool didsoundonce;
	
	private bool chargeframe = false;

	private bool soundonce = false;
	
	public bool playerstep = false;

	private bool dostep = false;
	public bool parentstep = false;
	
	void Start () {
		// The fraction of the texture that one tile covers; e.g. 4 by 2 tiles give size (0.25,
		// 0.5).
		size = new Vector2(1.0f/uvAnimationTileX,1.0f/uvAnimationTileY);
		Animations = transform.FindChild("Ani");
		SetAni("idle");
		SetFirstFrame();
	}
	
	private void SetFirstFrame()
	{
		int u = index % uvAnimationTileX;
		int v = index / uvAnimationTileX;
		// Frames run left to right, one row after another; with 4 columns and size (0.25, 0.5),
		// index 5 is u 1, v 1, giving offset (0.25, 2 - 0.5 - 0.5 = 1.0).
		Vector2 offset = new Vector2 (u*size.x,2.0f-size.y-v*size.y);
		renderer.material.SetTextureOffset ("_MainTex", offset);
		if(andsecondmat)
		{
			renderer.materials[1].SetTextureOffset("_MainTex",offset);
		}
		if(andbump)
		{
			renderer.material.SetTextureOffset ("_BumpMap", offset);
		}
		foreach(GameObject g in AlsoAnimate)
		{
			g.renderer.material.SetTextureOffset ("_MainTex", offset);
			if(andbump)
			{
			g.renderer.material.SetTextureOffset ("_BumpMap", offset);
			}
		}
	}
	
	public void SetAni(string name)
	{
		didsoundonce = false;
		// While a charge frame is held, SetAni does nothing, so the held pose is not replaced.
		if((Animations!=null) && !chargeframe){
			if(name == "ghost")
			{
				ghost = true;
				// Ghost shows the whole texture at scale 1 and offset 0, and Update and LateUpdate
				// stop animating while ghost is set.
				renderer.material.mainTextureScale = new Vector2(1,1);
				renderer.material.mainTextureOffset = new Vector2(0,0);
			}else{
				renderer.material.mainTextureScale = size;
				ghost = false;
				// Before switching clips, the old clip's side effects are undone: its ActObj is
				// hidden and the object it disabled is shown again.
				if(MyAni!=null)
				{
					if(MyAni.ActivateOnFrame)
					{
						MyAni.ActObj.SetActive(false);
					}
					if(MyAni.Disableobj)
					{
						MyAni.DisabledObj.SetActive(true);
					}
				}
				Transform a = Animations.FindChild(name);
				// An unknown name only logs, and MyAni keeps the previous clip.
				if(a != null){
					MyAni = a.GetComponent<Ani>();
					if(MyAni.Disableobj)
					{
						MyAni.DisabledObj.SetActive(false);
					}
					// Setting t to speed makes the next LateUpdate step at once, so index goes to
					// 1, or is wrapped to start if 1 lies outside start..end.
					t = MyAni.speed;
					index = 0;
				}else{Debug.Log(this.name + " couldn't find " + name);}
			}
		}
	}
	
	void FrameAdvance()
	{
		
	}
	
	public void SetDir(){
		if(MyAni!=null){
		// Switches to walk unless walk or special is already playing, or the current clip plays
		// once.
		if(MyAni.name!="walk" && MyAni.name !="special" && !MyAni.once){
			SetAni("walk");
		}
		}
	}

	public void Charge(string name)
	{
		// Charge freezes LateUpdate and blocks SetAni until Swing clears the flag.
		chargeframe = true;
		if(Animations!=null)
		{
			if(name == "ghost")
			{
				ghost = true;
				renderer.material.mainTextureScale = new Vector2(1,1);
				renderer.material.mainTextureOffset = new Vector2(0,0);
			}else{
				ghost = false;
				renderer.material.mainTextureScale = size;
			if(MyAni!=null && MyAni.ActivateOnFrame)
				{
					MyAni.ActObj.SetActive(false);
				}
		Transform a = Animations.FindChild(name);
			if(a != null){
				MyAni = a.GetComponent<Ani>();
				t = MyAni.speed;
				index = 0;
			}else{Debug.Log(this.name + " couldn't find " + name);}
		// The start frame is drawn here because LateUpdate draws nothing while charging.
		int u = MyAni.start % uvAnimationTileX;
		int v = MyAni.start / uvAnimationTileX;
		Vector2 offset = new Vector2 (u*size.x,2.0f-size.y-v*size.y);
		renderer.material.SetTextureOffset ("_MainTex", offset);
		if(andsecondmat)
		{
			renderer.materials[1].SetTextureOffset("_MainTex",offset);
		}
		if(andbump)
		{
			renderer.material.SetTextureOffset ("_BumpMap", offset);
		}
			foreach(GameObject g in AlsoAnimate)
			{
				g.renderer.material.SetTextureOffset ("_MainTex", offset);
				if(andbump)
				{
				g.renderer.material.SetTextureOffset ("_BumpMap", offset);
				}
			}
			}
		}
	}

	public void Swing()
	{
		chargeframe = false;
		// A t above speed makes the next LateUpdate step at once, so the first frame shown is
		// start+1.
		t = MyAni.speed+1;
		index = MyAni.start;
		// A weapon-synced clip also releases the parent's Animate at the parent's start frame,
		// with the same timer and speed; the parent must carry an Animate that has a current clip.
		if(MyAni.weaponsync)
		{
			Animate g = transform.parent.GetComponent<Animate>();
			g.t=t;
			g.chargeframe=false;
			g.index = g.MyAni.start;
			g.MyAni.speed = MyAni.speed;
		}
	}

	void Update () {
		if(renderer.isVisible && !ghost && !chargeframe)
		{
		
		// Weapon-synced clips advance t here and copy it to the parent every frame, so both change
		// frames together; LateUpdate adds no time for them.
		if(MyAni.weaponsync)
			{
				t+=Time.deltaTime;
				Animate g = transform.parent.GetComponent<Animate>();
				g.t=t;
				g.MyAni.speed = MyAni.speed;
			}
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(renderer.isVisible && !ghost && !chargeframe)
		{
		
			// Attack-player clips get no time here, so their t moves only when other code sets it,
			// as Swing and the weaponsync branch do.
			if(!MyAni.atkplayer && !MyAni.weaponsync){
		t+=Time.deltaTime;
			}

		if(MyAni.sound)
		{
			MyAni.UpdateSound();
		}
		// Steps one frame every speed seconds; t resets to 0 instead of subtracting, so any
		// leftover time is dropped.
		if(t>MyAni.speed)
		{
			t=0;
			index++;
			
			if(MyAni.once){
				// A once clip sends UnShot on passing end and stays on end; each later step climbs
				// back to end+1, so UnShot is sent again.
				if(index == MyAni.end+1)
				{
					SendMessage("UnShot");
					index = MyAni.end;
				}
			}
			
			if(MyAni.spawn)
			{
				if(index == MyAni.spawnframe){
					GameObject g = Instantiate(MyAni.spawnobj,transform.position,transform.rotation) as GameObject;
					// Parenting to this transform first places spawnoffset in local space; the
					// spawn is then moved under this parent and finally under the current room.
					g.transform.parent = transform;
					g.transform.localPosition = MyAni.spawnoffset;
					g.transform.parent = transform.parent;
					// Andtoast hands this object to the spawn through SetS and hides this one.
					if(MyAni.andtoast)
					{
						g.SendMessage("SetS",gameObject);
						gameObject.SetActive(false);
					}
					g.transform.parent = Kami.Inst.thecamotron.ThisRoom.transform;
				}
			}
			
			// Plays once per SetAni call, on the first frame step, because didsoundonce is reset
			// only in SetAni.
			if(MyAni.soundonce && !didsoundonce)
			{
				didsoundonce = true;
				MyAni.audio.Play();
			}
			
			if(MyAni.sound)
			{
				// The private soundonce flag stops soundframe from replaying until index has left
				// that frame.
				if(index == MyAni.soundframe && !soundonce)
				{
					MyAni.audio.Play();
					soundonce = true;
				}else{
					if(MyAni.soundframe!=index)
					{
						soundonce = false;
					}
				}
			}
			
			if(MyAni.shakecam){
				if(index == MyAni.shakeframe){
					Hashtable ht = new Hashtable();
					// The iTween shake lasts twice shakeamt seconds and moves shakeamt units along
					// local y.
					ht.Add("time", MyAni.shakeamt*2.0f);
					ht.Add("y", MyAni.shakeamt);
					ht.Add("islocal", true);
					iTween.ShakePosition(Camera.main.gameObject, ht);
				}
			}
			
			if(MyAni.step)
			{
				if(index == MyAni.step1 || index == MyAni.step2)
				{
					// Only queues the step; FixedUpdate performs it in the physics step.
					dostep = true;
				}
			}

			
			if(MyAni.ActivateOnFrame)
			{
				// With DeActivateToo set, ActObj is shown only on ActFrame and hidden on every
				// other step.
				if(index == MyAni.ActFrame)
				{
					MyAni.ActObj.SetActive(true);
				}else
				if(MyAni.DeActivateToo)
				{
					MyAni.ActObj.SetActive(false);
				}
			}
			
			// Wraps back to start; e.g. with start 2 and end 5 the frames run 2, 3, 4, 5, 2 and so
			// on.
			if(index > MyAni.end || index<MyAni.start)
			{
				index = MyAni.start;
			}
		
		int u = index % uvAnimationTileX;
		int v = index / uvAnimationTileX;
		
		Vector2 offset = new Vector2 (u*size.x,2.0f-size.y-v*size.y);
		
		renderer.material.SetTextureOffset ("_MainTex", offset);
		if(andsecondmat)
		{
			renderer.materials[1].SetTextureOffset("_MainTex",offset);
		}
		if(andbump)
		{
			renderer.material.SetTextureOffset ("_BumpMap", offset);
		}
			foreach(GameObject g in AlsoAnimate)
			{
				g.renderer.material.SetTextureOffset ("_MainTex", offset);
				if(andbump)
				{
				g.renderer.material.SetTextureOffset ("_BumpMap", offset);
				}
			}
		}
	}
	}
	
	void FixedUpdate()
	{
		// With playerstep, a step message goes to this object or its parent; otherwise an upward
		// impulse of stepamt is added to this object's or the parent's rigidbody.
		if(dostep)
		{
			dostep = false;
			if(playerstep)
			{
				if(parentstep)
				{
					transform.parent.SendMessage("step");
				}else{
						SendMessage("step");
				}
			}else
			if(parentstep)
			{
				transform.parent.rigidbody.AddForce(new Vector3(0,MyAni.stepamt,0),ForceMode.Impulse);
			}else{
				rigidbody.AddForce(new Vector3(0,MyAni.stepamt,0),ForceMode.Impulse);
			}
		}
	}
}
