using UnityEngine;

/// <summary>
/// Has no behaviour; any logic must be added in Update.
/// </summary>
public class evilHP : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
	}
}
