using UnityEngine;

/// <summary>
/// Stats of an item or hat; they travel with it between the held object and its pickup.
/// </summary>
public class ItemStat : MonoBehaviour {

	public int Stack = 1;
	public bool stackable;
	public int Jump;
	public int Str;
	public int Speed;
	public int Def;
	public float light;
	public int Ammo;
	public int Other;

	public void MoveStats(GameObject other){
		ItemStat o = other.GetComponent<ItemStat>();
		if(o != null){
			o.Jump = Jump;
			o.Str = Str;
			o.Speed = Speed;
			o.Def = Def;
			o.light = light;
			o.Ammo = Ammo;
			o.Other = Other;
		}
	}

	public void MoveStack(GameObject other){
		ItemStat o = other.GetComponent<ItemStat>();
		if(o != null){
			o.Stack = Stack;
		}
	}

	public void Upgrade(){
		Str++;
	}
}
