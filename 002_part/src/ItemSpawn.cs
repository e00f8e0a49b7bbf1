/*
 * If this has a grandparent, spawns whatever Kami.Inst.GetItem returns under the parent. It then
 * sends Spawn to the grandparent, even when no item came back.
 */
using UnityEngine;

public class ItemSpawn : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		if(transform.parent != null && transform.parent.parent != null){
			GameObject g = null;
		g = Kami.Inst.GetItem();
		
		if(g != null){
		g = Instantiate(g, transform.position, transform.rotation) as GameObject;
			g.transform.parent = transform.parent;
			CapsuleCollider c = g.GetComponent<CapsuleCollider>();
			if(c != null){
			Vector3 v = g.transform.position;
			// Lowers the item by its capsule's scaled centre height, for example a centre of 0.5
			// at scale 2 moves it down 1.
			v.y -= c.center.y * g.transform.localScale.y;
			g.transform.position = v;
			}
		}
			
			transform.parent.parent.SendMessage("Spawn", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Update () {
	
	}
}
