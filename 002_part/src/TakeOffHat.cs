/*
 * Activate sends TakeHatOff to the parent.
 */
using UnityEngine;

public class TakeOffHat : MonoBehaviour
{
	private void Start()
	{}
	
	private void Activate()
	{
		transform.parent.SendMessage("TakeHatOff");
	}
}
