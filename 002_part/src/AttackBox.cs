/*
 * A trigger on layer 19 that passes contacts to the parent's BadGuyMovement during an attack.
 */
using UnityEngine;

public class AttackBox : MonoBehaviour {
	BadGuyMovement bm;
	
	void Start () {
		gameObject.layer = 19;
		bm = transform.parent.GetComponent<BadGuyMovement>();
	}
	
	void OnTriggerStay(Collider c)
	{
		if(bm.attackin())
		{
			bm.AttackIt(c);
		}
	}
}
