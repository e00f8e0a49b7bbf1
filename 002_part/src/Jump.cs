using UnityEngine;

/// <summary>
/// Potion: drinking sends JumpUp with amt to the drinker, its parent.
/// </summary>
public class Jump : MonoBehaviour {
	public int amt=5;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void Drink(){
		transform.parent.SendMessage("JumpUp", amt);
	}
}
