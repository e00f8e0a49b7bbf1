using UnityEngine;

/// <summary>
/// Vine spell; like MagicMissle it cannot be cast while in a doorway.
/// </summary>
public class VineMagic : MonoBehaviour {

	public bool indoor;

	public void InADoor(){
		indoor = true;
	}

	void FixedUpdate(){
		// InADoor is called again every physics step while in the doorway.
		indoor = false;
	}
}
