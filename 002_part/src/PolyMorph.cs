/*
 * Transforms what it hits: a player is sent SwitchGender; a BadGuy not named Attached is replaced,
 * with a poof, by a random monster from Kami in the current room. Solid Untagged colliders destroy
 * it at once; other solid ones after about 0.2 s of contact.
 */
using UnityEngine;


public class PolyMorph : MonoBehaviour
{
	public GameObject poof;
	private bool hit;
	private bool wall;
	private float timer;

	private void Start()
	{}
	
	
	private void OnTriggerEnter(Collider c)
	{
		if(c.CompareTag("Player") || c.CompareTag("BadGuy"))
		{
			// hit blocks a second target in the same step, since Destroy takes effect only at
			// frame end.
			if(!hit)
			{
				hit = true;
				if(c.CompareTag("Player"))
				{
					c.SendMessage("SwitchGender");
				}
				else if(c.name != "Attached")
				{
					Instantiate(poof,transform.position,transform.rotation);
					GameObject newguy = Instantiate(Kami.Inst.GetAnyMonster(),transform.position,transform.rotation) as GameObject;
					newguy.transform.parent = Kami.Inst.thecamotron.ThisRoom.transform;
					Destroy(c.gameObject);
				}
				Destroy(gameObject);
			}
		}
		else if(!c.isTrigger)
		{
			if(c.tag == "Untagged")
			{
				Destroy(gameObject);
			}
			wall = true;
		}
	}

	private void OnTriggerExit(Collider c)
	{
		wall = false;
		timer = 0f;
	}

	private void Update()
	{
		if(wall)
		{
			timer += Time.deltaTime;
			if(timer > 0.2)
			{
				Destroy(gameObject);
			}
		}
	}
}
