using UnityEngine;

public class Blacksmith : MonoBehaviour {

	private BadGuyMovement bm;
	
	private float t;
	public int cost = 300;
	
	public float anvtime = 3;
	public float walktime = 1;
	
	public bool s;
	
	public GameObject Anvil;
	
	public bool Upgradin;
	public GameObject WhoToUpgrade;
	public GameObject UpgradeEffect;
	
	// Use this for initialization
	void Start () {
		bm = GetComponent<BadGuyMovement>();
	}

	/// <summary>
	/// Alternates between walking for walktime and standing at the anvil for anvtime, and the whole
	/// cycle pauses while an upgrade is pending.
	/// </summary>
	void Update () {
		if(!Upgradin){
		t += Time.deltaTime;
		
		if(s){
			if(t > anvtime){
				t = 0;
				s = false;
				bm.Target = null;
			}
		}
		else{
			if(t > walktime){
			t = 0;
			s = true;
				// Setting s before aggroing means the next timeout clears the target and starts
				// walking again.
				bm.AgroMe(Anvil);
			}
		}
		}//Upgradin
	}
	
	// The smith has reached the buyer when he bumps into him.
	void OnCollisionStay(Collision c){
		if(Upgradin && c.gameObject == WhoToUpgrade){
			DoUpgrade();
		}
	}
	
	/// <summary>
	/// Gold was already taken by the buying trigger, so any path that cannot upgrade refunds cost
	/// to keep the player's balance whole.
	/// </summary>
	public void DoUpgrade(){
		bool DidntUpgrade = false;
		Upgradin = false;
		PlayerMovement2 p = WhoToUpgrade.GetComponent<PlayerMovement2>();
		if(p.HeldItem != null){
			ItemStat h = p.HeldItem.GetComponent<ItemStat>();
			
			if(h != null){
			gameObject.SendMessage("SetAni","atk1");
			h.Upgrade();
			// The refresh below remakes the held item from its inventory entry, which takes the upgrade too.
			Inventory inv = WhoToUpgrade.GetComponent<Inventory>();
			h.MoveStats(inv.Stuff[inv.index]);
			audio.Play();
			Instantiate(UpgradeEffect, WhoToUpgrade.transform.position, WhoToUpgrade.transform.rotation);
			// Cycling NextItem off and then on again refreshes the held item after its stats
			// changed.
			WhoToUpgrade.SendMessage("NextItem", false);
			WhoToUpgrade.SendMessage("NextItem", true);
			}
			else{
				DidntUpgrade = true;	
			}
		}
		else{
			DidntUpgrade = true;
		}
		if(DidntUpgrade){
			p.Gold += cost;
		}
		p.UpdateStatusX();
		// Sends the smith back to the anvil; the walk/anvil cycle resumes because Upgradin was
		// cleared above.
		bm.Target = Anvil;
		
	}
}
