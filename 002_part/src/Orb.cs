/*
 * When a ghost touches the orb, the ghost gets EatOrb, and the orb is destroyed and plays its
 * sound where it was.
 */
using UnityEngine;

public class Orb : MonoBehaviour {
	public AudioClip OrbEat;
	
	void Start () {
	}
	
	void OnTriggerEnter(Collider c)
	{
		if(c.CompareTag("Ghost")){
			c.SendMessage("EatOrb");
			Destroy(gameObject);
			AudioSource.PlayClipAtPoint(OrbEat,transform.position);
		}
	}
}
