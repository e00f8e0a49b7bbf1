/*
 * Activate plays use, sends Drink and DontMove and blocks repeats; UnShot, once per drink, returns
 * to idle, sends Poof, has the parent Inventory EatItem, then reopens Activate.
 */
using UnityEngine;


public class PotionItem : MonoBehaviour
{
	private bool attack;
	private bool drank;
	
	public bool atkani1 = true;

	private void Start()
	{}

	private void Activate()
	{
		if(!attack)
		{
			SendMessage("SetAni","use");
			if(atkani1)
			{
				transform.parent.SendMessage("SetAni","atk1");
			}
			attack = true;
			SendMessage("Drink");
			drank = false;
			transform.parent.SendMessage("DontMove");
		}
	}

	private void UnShot()
	{
		if(!drank)
		{
			drank = true;
			SendMessage("SetAni","idle");
			SendMessage("Poof",SendMessageOptions.DontRequireReceiver);
			transform.parent.GetComponent<Inventory>().EatItem();
			attack = false;
		}
	}
}
