/*
 * When a player enters, this plays the parent's special animation unless it is cooling down, shows
 * otherthing idling, and hands the credit text to the panel. trig blocks another entry until the
 * player leaves or five seconds pass.
 */
using UnityEngine;

public class NPCCredit : MonoBehaviour 
{
	
	public GameObject otherthing;
	
	public float specialcool; //special cool
	public float sc;
	public bool cool;
	
	private bool trig = false;
	
	public string CreditText;
	public string whatdid;
	
	public UIPanel CreditPan;
	
	private float timer=0;
	private bool go=false;
	
	void Start () 
	{
		
	}
	
	void OnTriggerEnter(Collider c)
	{
		if(c.CompareTag("Player") && !trig)
		{
			timer = 0;
			go = true;
			trig = true;
			if(!cool)
			{
				transform.parent.GetComponent<Animate>().SetAni("special");
				cool = true;
			}
			if(otherthing != null) 
			{
				otherthing.SetActive(true);
				otherthing.GetComponent<Animate>().SetAni("idle");
			}
			CreditPan.GetComponent<inandout>().Set(CreditText,whatdid);
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		
		if(c.CompareTag("Player"))
		{
			trig = false;
			if(otherthing != null) 
			{
				otherthing.GetComponent<Animate>().SetAni("idle");
				otherthing.SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(cool) {
			sc+=Time.deltaTime;
			if(sc > specialcool) {
				sc = 0;
				cool = false;
			}
		}
		
		// timer restarts on each entry, and after 5 seconds trig is cleared every frame.
		if(go) {
			timer+=Time.deltaTime;
			if(timer>5) {
				trig = false;
			}
		}
	}
}
