/*
 * Start places this object at offset; Activate spawns RealHat at the parent's origin, passes it to
 * this object's MoveStats and MoveStack receivers, then to the parent's WearHat.
 */
using UnityEngine;

public class WearHat : MonoBehaviour
{
	public GameObject RealHat;
	public Vector3 offset;

	private void Start()
	{
		transform.localPosition = offset;
	}
	
	private void Activate()
	{
		GameObject hatobj = Instantiate(RealHat,transform.position,transform.rotation) as GameObject;
		hatobj.transform.parent = transform.parent;
		hatobj.transform.localPosition = new Vector3();
		Debug.Log("Wear Hat activate");
		SendMessage("MoveStats",hatobj,SendMessageOptions.DontRequireReceiver);
		SendMessage("MoveStack",hatobj,SendMessageOptions.DontRequireReceiver);
		transform.parent.SendMessage("WearHat",hatobj);
	}
}
