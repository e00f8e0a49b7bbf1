/*
 * Manages one player's inventory: Stuff holds template objects, index picks one, and a clone of
 * that entry is held as CurrentItem, parented to the player, with its stats passed to
 * PlayerMovement2. Update reads this player's Next, Previous and Drop buttons and turns them into
 * NextItem calls or drops. InvGuiUpdate then redraws the name label, the counter and three icon
 * slots. Other components drive it by SendMessage (SetNoDrop, DontMove, MoveAgain, WearHat,
 * TakeHatOff). Start must run first, because it sets pm, which every other path uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Inventory : MonoBehaviour {

	/// <summary>
	/// Entries are templates; the held object is a clone, and stack counts live on each entry's
	/// ItemStat, copied to the clone in NextItem.
	/// </summary>
	public List <GameObject> Stuff;
	
	public int index = 0;
	
	/// <summary>
	/// While false, Update ignores input and counts cmt instead; once cmt passes 5 seconds, canmove
	/// comes back on.
	/// </summary>
	public bool canmove = true;
	
	public AudioClip itemswitch;
	public AudioClip itemdrop;
	
	private PlayerMovement2 pm;
	/// <summary>
	/// Appended to every button name so each player reads only their own buttons.
	/// </summary>
	private string pnum;
	
	private float cmt = 0.0f;
	
	/// <summary>
	/// Set by the SetNoDrop message and cleared by each NextItem switch; while set, Drop only plays
	/// the swing.
	/// </summary>
	private bool NoDrop = false;
	
	public UILabel nAppleCounter;
	public UILabel nItemName;
	
	public UISprite nslot1;
	public UISprite nslot2;
	public UISprite nslot3;
	
	public GameObject CurrentItem;
	
	private int cdmg = 0;
	
	public GameObject CurrentHat;
	
	// Use this for initialization
	void Start () {
		pm = gameObject.GetComponent<PlayerMovement2>();
		pnum = pm.num;
		InvGuiUpdate();
	}
	
	// Update is called once per frame
	void Update () {
		
		// The timer branch runs only when canmove is false, so pause or sleep doesn't advance it.
		if(canmove && !Kami.Inst.Paused && !pm.asleep)
		{
			float Nalpha = nItemName.alpha;
			if (Nalpha > 0.0f)
			{
				// Lerping by deltaTime takes off that fraction each frame: at 60 fps an alpha of 1
				// becomes about 0.983, so the label fades out gradually.
				Nalpha = Mathf.Lerp(Nalpha, 0.0f, Time.deltaTime);
				nItemName.alpha = Nalpha;
			}
			if(cInput.GetButtonDown("Next" + pnum) && !pm.chargeing)
			{
				// The held clone gets MoveStats with its entry before it is replaced, so it can
				// hand its state back.
				if (CurrentItem != null && Stuff[index] != null)
					CurrentItem.SendMessage("MoveStats", Stuff[index], SendMessageOptions.DontRequireReceiver);
				NextItem(false);
			}
			else if(cInput.GetButtonDown("Previous" + pnum) && !pm.chargeing)
			{
				if (CurrentItem != null && Stuff[index] != null)
					CurrentItem.SendMessage("MoveStats", Stuff[index], SendMessageOptions.DontRequireReceiver);
				NextItem(true);
			}
			
			if(cInput.GetButtonDown("Drop" + pnum))
			{
				// A list of one entry is never dropped from.
				if (Stuff.Count > 1)
				{
					bool hasstuff = false;
					
					ItemStat EIS = Stuff[index].GetComponent<ItemStat>();
					
					SendMessage("SetAni", "idle");
					SendMessage("Swing");
					
					if (EIS != null)
					{
						if (EIS.stackable && !NoDrop)
						{
							// A stack of 3 drops to 2 and the slot stays; a stack of 1 drops to 0
							// and the entry is removed below. A nodrop stack keeps its count.
							EIS.Stack--;
							if (EIS.Stack != 0)
								hasstuff = true;
						}
						InvGuiUpdate();
					}
					
					if (!NoDrop)
					{
						// DropIt runs on every press that isn't blocked, so a stack that stays
						// still spawns one unit.
						CurrentItem.GetComponent<DropWhat>().DropIt();
						if (!hasstuff)
						{
							Destroy(Stuff[index]);
							Stuff.RemoveAt(index);
							Destroy(CurrentItem);
						}
						AudioSource.PlayClipAtPoint(itemdrop, transform.position);
					}
					// With the entry removed, the next entry now sits at index and NextItem steps
					// past it: removing B from A,B,C,D leaves A,C,D and selects D.
					if (!hasstuff)
						NextItem(false);
				}
			}
		}
		else if (!canmove)
		{
			cmt += Time.deltaTime;
			if (cmt > 5)
			{
				canmove = true;
				cmt = 0.0f;
			}
		}
	}
	
	void SetNoDrop()
	{
		NoDrop = true;
	}
	
	/// <summary>
	/// Steps index by one with wrap-around, skips a RemoveHat entry once when no hat is worn, swaps
	/// the held clone and sends the new item's stats to pm.
	/// </summary>
	void NextItem(bool prev)
	{
		SendMessage("UpdateStatusX");
		SendMessage("Swing");
		SendMessage("SetAni", "idle");
		if (Stuff.Count > 0)
		{
			NoDrop = false;
			if(prev)
			{
				index--;
				if(index < 0)
				{
					index = Stuff.Count-1;
				}
				
				if (Stuff[index].name == "RemoveHat" && CurrentHat == null)
				{
					index--;
					if(index < 0)
					{
						index = Stuff.Count-1;
					}
				}
			}
			else
			{
				index++;
				if(index >= Stuff.Count)
				{
					index = 0;
				}
				
				if (Stuff[index].name == "RemoveHat" && CurrentHat == null)
				{
					index++;
					if(index >= Stuff.Count)
					{
						index = 0;
					}
				}
			}
			
			if (CurrentItem != null)
			{
				// A RemoveHat clone is left in place rather than destroyed.
				if(CurrentItem.name != "RemoveHat")
				{
					Destroy(CurrentItem);
				}
			}
			
			CurrentItem = (GameObject)Instantiate(Stuff[index], transform.position, transform.rotation);
			CurrentItem.transform.parent = transform;
			CurrentItem.SetActive(true);
			//update the stats
			ItemStat cis = CurrentItem.GetComponent<ItemStat>();
			if (cis != null)
			{
				ItemStat etd = Stuff[index].GetComponent<ItemStat>();
				if (etd != null)
				{
					// Copying the count lets the counter and drop logic read the clone.
					cis.Stack = etd.Stack;
				}
				pm.SetCurrentItemPlus(CurrentItem, cis.Jump, cis.Str, cis.Speed, cis.Def, cis.light);
			}
			else
				pm.SetCurrentItem(CurrentItem);
		}
		InvGuiUpdate();
		
	}
	
	public void InvGuiUpdate()
	{
		// NextItem ends by calling back here, so the two recurse once when nothing is held.
		if (CurrentItem == null)
			NextItem(false);
		nslot2.spriteName = CurrentItem.GetComponent<DropWhat>().iconname;
		// The label is only rewritten, and reset to full alpha, when the name changes, which
		// restarts the fade in Update.
		if (nItemName.text != CurrentItem.GetComponent<DropWhat>().Name())
		{
			
			nItemName.alpha = 1.0f;	
			PotionColorize pons = CurrentItem.GetComponent<PotionColorize>();
			if (pons != null)
			{
				nItemName.text = Kami.Inst.PotionColor[pons.PotionName].name;
			}
			else
				nItemName.text = CurrentItem.GetComponent<DropWhat>().Name();
			if (nItemName.text == "Remove Hat" && CurrentHat != null)
			{
				// Turns "Remove Hat" into "Remove " plus the worn hat's name.
				nItemName.text = nItemName.text.Replace("Hat", CurrentHat.GetComponent<DropWhat>().Name());
			}
		}
		ItemStat IS = Stuff[index].GetComponent<ItemStat>();
		if (IS != null && IS.stackable)
			nAppleCounter.text = IS.Stack.ToString();
		else if (CurrentItem.tag == "gun")
			nAppleCounter.text = CurrentItem.GetComponent<ItemStat>().Ammo.ToString();
		else
			nAppleCounter.text = string.Empty;
		
		if(Stuff.Count > 0)
		{
			// The neighbours use the same wrap and RemoveHat skip as NextItem; with two entries
			// ni2 and ni1 both land on the other one, so slot1 stays blank and only slot3 shows
			// it.
			int ni2 = index + 1;
			if (ni2 >= Stuff.Count)
			{
				ni2 = 0;
			}
			
			if (Stuff[ni2].name == "RemoveHat" && CurrentHat == null)
			{
				ni2++;
				if (ni2 >= Stuff.Count)
					ni2 = 0;
			}
			
			if (ni2 == index)
			{
				nslot1.spriteName = "nothing";
				nslot3.spriteName = "nothing";
			}
			else
			{
				nslot3.spriteName = Stuff[ni2].GetComponent<DropWhat>().iconname;
			
				int ni1 = index - 1;
				if (ni1 < 0)
				{
					ni1 = Stuff.Count-1;
				}
			
				if (Stuff[ni1].name == "RemoveHat" && CurrentHat == null)
				{
					ni1--;
					if (ni1 < 0)
						ni1 = Stuff.Count - 1;
				}
			
				if (ni1 == index || ni1 == ni2)
				{
					nslot1.spriteName = "nothing";
				}
				else
					nslot1.spriteName = Stuff[ni1].GetComponent<DropWhat>().iconname;
			}
		}
		else
		{
			nslot1.spriteName = "nothing";
			nslot3.spriteName = "nothing";
		}
	}
	
	/// <summary>
	/// Stackable pickups merge into the first entry whose name starts with the pickup's name minus
	/// "(Clone)" and are destroyed; anything else is appended, stackables with Stack 1.
	/// </summary>
	public void ItemGet(GameObject I)
	{
		bool hasstuff = false;
		ItemStat IS = I.GetComponent<ItemStat>();
		
		string IName = I.name.Replace("(Clone)", string.Empty);
		if (IS != null)
		{
			if (IS.stackable)
			{
				foreach (GameObject stuff in Stuff)
				{
					if (!hasstuff)
						if (stuff.name.StartsWith(IName))
						{
							hasstuff = true;
							stuff.GetComponent<ItemStat>().Stack++;
						}
				}
				
				if (!hasstuff)
					IS.Stack = 1;
				
			}
		}
		else
			Debug.Log("No IStat");
		if (!hasstuff)
			Stuff.Add(I);
		else
			Destroy(I);
		
		InvGuiUpdate();

	}
	
	/// <summary>
	/// Eats one unit; the entry goes only when the stack reaches zero or the item isn't stackable,
	/// and input is always re-enabled through MoveAgain.
	/// </summary>
	public void EatItem()
	{
		bool EatIt = true;
		GameObject EDI = Stuff[index];
		ItemStat EIS = EDI.GetComponent<ItemStat>();
		if (EIS != null)
		{
			if (EIS.stackable)
			{
				EIS.Stack--;
				if (EIS.Stack > 0)
					EatIt = false;
				InvGuiUpdate();
			}
		}
		
		if (EatIt)
		{
			Debug.Log("Eating");
			Destroy(EDI);
			Destroy(CurrentItem);
			Stuff.RemoveAt(index);
			NextItem(false);
		}
		SendMessage("MoveAgain");
	}
	
	void DontMove()
	{
		canmove = false;
	}
	
	void MoveAgain()
	{
		canmove = true;
	}
	
	/// <summary>
	/// Spills all gold as pickups into the current room, then drops held items until two entries
	/// remain.
	/// </summary>
	public void DropEverything()
	{
		if (CurrentHat != null)
		{
			CurrentHat.GetComponent<DropWhat>().HoldIt();
		}
		GameObject ParentObj = Kami.Inst.thecamotron.ThisRoom;
		int coinit = 1;
		// Above 100, each pass randomly spends 10 on a coin or 100 on a gem.
		while(pm.Gold > 100)
		{
			int coinorgem = Random.Range(0,2);
			
			if (coinorgem == 0)
			{
				pm.Gold -= 10;
				GameObject newco = (GameObject)Instantiate(Kami.Inst.coin, transform.position, transform.rotation);
				newco.transform.parent = ParentObj.transform;
			}
			else
			{
				pm.Gold -= 100;
				GameObject newg = (GameObject)Instantiate(Kami.Inst.gem, transform.position, transform.rotation);
				newg.transform.parent = ParentObj.transform;
			}
			coinit++;
		}
		
		int coinc = 1;
		// For 50 gold this makes 4 coins and leaves 10, which then become 10 small coins.
		while(pm.Gold > 10)
		{
			pm.Gold -= 10;
			GameObject newco = (GameObject)Instantiate(Kami.Inst.coin, transform.position, transform.rotation);
			newco.transform.parent = ParentObj.transform;
			coinc++;
		}
		
		// One small coin for each gold left, so 5 leftover gold gives 5.
		for(int i = 0; i < pm.Gold; i++)
		{
			GameObject newcos = (GameObject)Instantiate(Kami.Inst.coinsmall, transform.position, transform.rotation);
			newcos.transform.parent = ParentObj.transform;
		}
		
		pm.Gold = 0;
		
		int j = 0;
		// Each pass drops the held entry unless it is nodrop, then advances and clones the next
		// entry as CurrentItem.
		while(Stuff.Count > 2)
		{
			DropWhat IDW = CurrentItem.GetComponent<DropWhat>();
			bool dropthis = true;
			if (IDW != null)
			{
				if (IDW.nodrop)
					dropthis = false;
			}
			if (dropthis)
			{
				ItemStat IS = Stuff[index].GetComponent<ItemStat>();	
				bool hasstuff = false;
				if (IS != null)
				{
					if (IS.stackable)
					{
						// One DropNGet per unit in the stack.
						for (int p = 0; p != IS.Stack; p++)
						{
							CurrentItem.GetComponent<DropWhat>().DropNGet();		
						}
						IS.Stack = 0;
						Destroy(Stuff[index]);
						Stuff.RemoveAt(index);
						Destroy(CurrentItem);
						hasstuff = true;
					}
				}
				
				if (!hasstuff)
				{
					CurrentItem.GetComponent<DropWhat>().DropNGet();
					Destroy(Stuff[index]);
					Stuff.RemoveAt(index);
					Destroy(CurrentItem);
				}
			}
			else
				Destroy(CurrentItem);
			
			index++;
			if(index >= Stuff.Count)
			{
				index = 0;
			}
			
			
			// Cloned without position, so it is moved and parented only when the clone's name
			// carries "(Clone)".
			CurrentItem = (GameObject)Instantiate(Stuff[index]);
			if (CurrentItem.name.Contains("(Clone)"))
			{
				CurrentItem.transform.position = transform.position;
				CurrentItem.transform.parent = transform;
			}
			pm.SetCurrentItem(CurrentItem);
			InvGuiUpdate();
			j++;
		}
		// The first entry is taken up again, so the held item matches index.
		index = -1;
		NextItem(false);
		canmove = true;
	}
	
	/// <summary>
	/// Stores a damage value that GetDMG hands back.
	/// </summary>
	void SetMyDMG(int d)
	{
		cdmg = d;
	}
	
	public int GetDMG()
	{
		return cdmg;
	}
	
	/// <summary>
	/// Takes the hat's entry out of Stuff, selects the next item, returns any previous hat through
	/// HoldIt, then applies the new hat's stats.
	/// </summary>
	void WearHat(GameObject H)
	{
		Destroy(CurrentItem);
		Stuff.RemoveAt(index);
		NextItem(false);
		//remove previous hat
		if (CurrentHat != null)
		{
			Debug.Log("Switching Hats");
			CurrentHat.GetComponent<DropWhat>().HoldIt();
		}
		CurrentHat = H;
		ItemStat ch = CurrentHat.GetComponent<ItemStat>();
		pm.SetCurrentHatPlus(ch.Jump, ch.Str, ch.Speed, ch.Def, ch.light);
	}
	
	/// <summary>
	/// Returns the hat and zeroes its stat bonuses.
	/// </summary>
	void TakeHatOff()
	{
		if (CurrentHat != null)
		{
			CurrentHat.GetComponent<DropWhat>().HoldIt();
		}
		NextItem(false);
		CurrentHat = null;
		pm.SetCurrentHatPlus(0, 0, 0, 0, 0.0f);
	}
}
