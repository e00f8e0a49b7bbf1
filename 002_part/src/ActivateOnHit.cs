/*
 * On a Hit message, swaps this object for a copy of Other under the same parent.
 */
using UnityEngine;

public class ActivateOnHit : MonoBehaviour {
	public GameObject Other;
	
	void Hit(int amt)
	{
		GameObject g = Instantiate(Other, transform.position, transform.rotation) as GameObject;
		g.transform.parent = transform.parent;
		Destroy(gameObject);
	}
}
