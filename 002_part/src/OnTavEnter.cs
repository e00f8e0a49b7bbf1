/*
 * Deactivates the down object whenever any collider leaves this trigger.
 */
using UnityEngine;

public class OnTavEnter : MonoBehaviour 
{
	public GameObject down;
	
	void Start() 
	{
		
	}
	
	void OnTriggerExit(Collider c)
	{
		down.SetActive(false);
	}
}
