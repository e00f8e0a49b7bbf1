/*
 * At start, places a random weapon from Kami.Inst.weapons at each selection box and freezes its
 * physics. It calls SetColliders with false and passes the weapon to the box through
 * IMadeThisForYou.
 */
using UnityEngine;

public class ItemShop : MonoBehaviour {

	public GameObject[] StuffUCanBuy;
	public GameObject[] SelectionBoxes;
	
	// Use this for initialization
	void Start () {
		foreach(GameObject g in SelectionBoxes){
		
		GameObject I = Instantiate(Kami.Inst.weapons[Random.Range(0, Kami.Inst.weapons.Length)], g.transform.position, g.transform.rotation) as GameObject;
		
			I.transform.parent = g.transform.parent;
				I.rigidbody.isKinematic = true;
				I.rigidbody.useGravity = false;
				
				Vector3 v = I.rigidbody.centerOfMass;
				// Shifting by the centre of mass puts that point, rather than the pivot, near the
				// box position.
				I.transform.localPosition -= v;
				Kami.Inst.SetColliders(I, false);
				
				g.SendMessage("IMadeThisForYou", I);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
