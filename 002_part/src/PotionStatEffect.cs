/*
 * Poof plays sfx and spawns Party at this object, parented to this object's parent, so it is a
 * sibling rather than a child.
 */
using UnityEngine;


public class PotionStatEffect : MonoBehaviour
{
	public GameObject Party;
	public AudioClip sfx;

	public string Say;

	private void Start()
	{}
	
	private void Poof()
	{
		AudioSource.PlayClipAtPoint(sfx,transform.position);
		GameObject newone = Instantiate(Party,transform.position,transform.rotation) as GameObject;
		newone.transform.parent = transform.parent;
	}
}
