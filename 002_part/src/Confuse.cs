using UnityEngine;

/// <summary>
/// Potion: drinking sends Confused with amt to the drinker, its parent.
/// </summary>
public class Confuse : MonoBehaviour {
	public int amt = 10;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Drink(){
		Debug.Log ("Got Drink");
		transform.parent.SendMessage("Confused", (float)amt);
	}
}
