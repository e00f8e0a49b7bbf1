/*
 * A gendered room trigger: it resurrects ghosts and pushes away players of the other gender. A
 * matching player has their gender swapped and is moved to the paired door with full HP and zero
 * XP. Doors with justpush set only push and never swap.
 */
using UnityEngine;

public class Bathroom : MonoBehaviour {
	public bool mens;
	public GameObject OtherGender;
	public bool justpush;
	/// <summary>
	/// Set by the paired door on arrival so the moved player is not swapped straight back, and
	/// cleared when a player leaves.
	/// </summary>
	public bool occupied = false;
	// Use this for initialization
	void Start () {
	}
	
	void OnTriggerExit(Collider c){
		if(c.CompareTag("Player")){
			occupied = false;
		}
	}
	
	void OnTriggerEnter(Collider c)
	{
		if(c.CompareTag("Ghost")){
			c.SendMessage("Resurect");
		}
		if(c.CompareTag("Player") && (!occupied)){
			PlayerMovement2 pm = c.GetComponent<PlayerMovement2>();
		//boys can only go in boy room, vice versa
		if(pm.boy&&!mens)
		{
			// Pushes back along -z, with a random sideways part between -5 and 5.
			c.gameObject.SendMessage("AddInertia",new Vector3(Random.Range(-5f,5f),0,-30));
		}else if(!pm.boy && mens)
		{
			c.gameObject.SendMessage("AddInertia",new Vector3(Random.Range(-5f,5f),0,-30));
		}else
		//swap genders
		if(pm.boy&&mens&&!justpush)
		{
			c.SendMessage("SwitchGender");
			OtherGender.GetComponent<Bathroom>().occupied = true;
			Vector3 v = OtherGender.transform.position;
			v.y+=0.25f;
			c.transform.position = v;
			pm.HP = pm.MaxHP;
			pm.XP = 0;
			pm.UpdateStatusX();
		}else
		if(!pm.boy&&!mens&&!justpush)
		{
			c.SendMessage("SwitchGender");
			OtherGender.GetComponent<Bathroom>().occupied = true;
			Vector3 v = OtherGender.transform.position;
			v.y+=0.25f;
			c.transform.position = v;
			pm.HP = pm.MaxHP;
			pm.XP = 0;
			pm.UpdateStatusX();
		}
		}
	}
}
