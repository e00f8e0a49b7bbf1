/*
 * Destroys anything tagged paint or fire that stays in this trigger, and resets its Burnin timer
 * if it has one.
 */
using UnityEngine;

public class wash : MonoBehaviour {
	
	void Start () {
	}
	
	void OnTriggerStay(Collider c)
	{
		if(c.CompareTag("paint") || c.CompareTag("fire"))
		{
			Destroy(c.gameObject);
			Burnin b = c.GetComponent<Burnin>();
			if(b != null)
			{
				b.t = 0;
			}
		}
	}
}
