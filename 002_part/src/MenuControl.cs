/*
 * Lets players step through menu items with the Down, Up and Use keys while paused and CConfig is
 * false. Highlighting works by sending OnMouseEnter and OnMouseExit. Use sends Select to the
 * highlighted item.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuControl : MonoBehaviour {
	
	public int menuindex;
	
	public GameObject [] main;
	public GameObject [] settings;
	public GameObject [] res;
	public GameObject [] player;
	
	public int index = -1;
	
	public List<GameObject []> Menus = new List<GameObject []>();

	void Start () {
		// Menu indices follow this order, so 2 is player and 3 is res.
		Menus.Add(main);
		Menus.Add(settings);
		Menus.Add(player);
		Menus.Add(res);
	}
	
	void Update () {
		if(Kami.Inst.Paused && !Kami.Inst.CConfig)
		{
			if(All("Down"))
			{
				// index -1 means nothing is highlighted: Down then goes to 0, and Up wraps to the
				// last item.
				int i = index;
				
				i++;
					
				if(i > Menus[menuindex].Length-1) i = 0;
				
				SetIndex(i);
			}
			
			if(All("Up"))
			{
				int i = index;
				
				i--;
					
				if(i < 0) i = Menus[menuindex].Length-1;
				
				SetIndex(i);
			}
			
			if(All("Use"))
			{
				if(index != -1)
				{
					Menus[menuindex][index].SendMessage("Select",SendMessageOptions.DontRequireReceiver);
				}
			}
			
		}
	}
	
	void SetMenu(int m)
	{
		if(Menus.Count > menuindex && Menus.Count > 0 && Menus[menuindex].Length > index && index >= 0) Menus[menuindex][index].SendMessage("OnMouseExit",SendMessageOptions.DontRequireReceiver);
		
		index = -1;
		
		menuindex = m;
	}
	
	void SetIndex(int i)
	{
		Debug.Log("Setting Index to: "+i);
		
		if(index >= 0 && index <= Menus[menuindex].Length-1) Menus[menuindex][index].SendMessage("OnMouseExit",SendMessageOptions.DontRequireReceiver);
	
		index = i;
		
		Menus[menuindex][index].SendMessage("OnMouseEnter",SendMessageOptions.DontRequireReceiver);
	}
	
	bool All(string key)
	{
		bool thebool = false;
		
		// Checks the key name with suffixes 1 to 3, for example Down1 to Down3.
		for(int i = 1; i<4;i++){
			if(cInput.GetKeyUp(key+i))
			{
				thebool = true;
				Debug.Log("Key Hit!");
			}
		}
		
		return thebool;
	}
	
}
