/*
 * Drinking raises the parent player's def by amt up to a cap of 75, refreshes the status display
 * and flashes the defence label.
 */
using UnityEngine;

public class DefPotion : MonoBehaviour {
	
	public int amt = 1;
	// Use this for initialization
	void Start () {
	
	}
	
	void Drink(){
		int a = transform.parent.GetComponent<PlayerMovement2>().def + amt;
		if(a > 75) a = 75;
		transform.parent.GetComponent<PlayerMovement2>().def = a;
		transform.parent.GetComponent<PlayerMovement2>().UpdateStatusX();
		transform.parent.GetComponent<PlayerMovement2>().defl.GetComponent<TweenColor>().Toggle();
	}
}
