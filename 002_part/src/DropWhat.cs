/*
 * Turns a held item back into a world object or an inventory entry. Each drop method instantiates
 * DropItem, copies stats onto it through ItemStat or MoveStats, and parents it to a room or to
 * this object's parent. Name builds a display name from the ItemStat values.
 */
using UnityEngine;

public class DropWhat : MonoBehaviour {
	public string iconname;
	public GameObject DropItem;
	public bool nodrop;
	public string baseName;
	public void DropIt(){
		
		if(DropItem != null){
			Vector3 p = transform.position;
			p.y+= 0.6f;
			// Places the drop 0.4 in front of the holder, since a parent yaw of zero faces
			// negative x.
			if(transform.parent.eulerAngles.y == 0){
				p.x-=0.4f;
			}else{
				p.x+=0.4f;
			}
			GameObject i = Instantiate(DropItem,p, transform.parent.rotation)as GameObject;
			SendMessage("MoveStats",i,SendMessageOptions.DontRequireReceiver);
			PickupItem pp = i.GetComponent<PickupItem>();
			pp.DontGet();
			// An impulse of -3 times mass along local x gives the item a 3 units per second kick
			// along local negative x, whatever its mass.
			i.rigidbody.AddRelativeForce(new Vector3(-i.rigidbody.mass * 3,0,0), ForceMode.Impulse);
			GameObject r =transform.parent.GetComponent<PlayerMovement2>().Room;
			if(r != null){
				i.transform.parent = r.transform;
			}
		}
	}
	public void MonsterDrop(){
		
		if(DropItem != null){
			Vector3 p = transform.position;
			p.y+= 0.5f;
			GameObject i = Instantiate(DropItem,p, transform.rotation)as GameObject;
			ItemStat s = GetComponent<ItemStat>();
			if(s != null){
				s.MoveStats(i);
			}
			if(transform.parent != null){
				i.transform.parent = transform.parent;
			}
		}
		Destroy(gameObject);
	}
	
	public void DropNGet(){
		
		if(DropItem != null){
			Vector3 p = transform.position;
			p.y+= 0.5f;
			GameObject i = Instantiate(DropItem,p, transform.rotation)as GameObject;
			ItemStat s = GetComponent<ItemStat>();
			if(s != null){
				s.MoveStats(i);
			}
			GameObject r =transform.parent.GetComponent<PlayerMovement2>().Room;
			if(r != null){
				i.transform.parent = r.transform;
			}
		}
	}
	
	public void HoldIt(){
		// The copy gets its stats before it is deactivated and handed to the parent Inventory.
		// MoveStack runs after ItemGet, and this object is then removed.
		GameObject i = Instantiate(DropItem)as GameObject;
		Debug.Log ("Hold It");
		SendMessage("MoveStats",i,SendMessageOptions.DontRequireReceiver);
		i.SetActive(false);
		transform.parent.GetComponent<Inventory>().ItemGet(i);
		SendMessage("MoveStack",i,SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Example: baseName Sword with Jump 2, Speed 0, Str 3 and Def 2 becomes Ethereal Sword, then
	/// Ethereal Sword of Awesome, then Safety Ethereal Sword of Awesome, because a suffix already
	/// exists. Jump and Speed from -1 to 1, and Str and Def of 0 or 1, add nothing.
	/// </summary>
	public string Name( ){
		string n = baseName;
		ItemStat i = GetComponent<ItemStat>();
		if(i != null){
			if(i.Jump >1){
				n = "Ethereal "+n;
			}else if(i.Jump < -1){
				n = "Heavy "+n;
			}
			if(i.Speed >1){
				n = "Nimble "+n;
			}else if(i.Speed < -1){
				n = "Reluctant "+n;
			}
			if(i.Str >1){
				if(i.Str == 3){
					n+=" of Awesome";
				}else{
					n+=" of Power";
				}
			}else if(i.Str < 0){
				n+=" of Feebleness";
			}
			if(i.Def >1 ){
				if(n.Contains(" of ")){
					n = "Safety "+n;
				}else{
					n+=" of Protection";
				}
			}else if(i.Def < 0 & baseName != "Magic Book"){
				n = "Clumsy "+n;
			}

		}
		return n;
	}
	
	// Use this for initialization
	void Start () {
		if(transform.parent!=null && nodrop){
			transform.parent.SendMessage("SetNoDrop");
		}
	}
}
