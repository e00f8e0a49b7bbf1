using UnityEngine;

/// <summary>
/// Potion: sends Hurt with a negative amount, which the drinker handles as healing; the death text
/// is set first.
/// </summary>
public class Heal : MonoBehaviour {
	public int amt = -5;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void Drink(){
		transform.parent.SendMessage("IHitYou","Suicide by alcohol poisoning", SendMessageOptions.DontRequireReceiver);
		transform.parent.SendMessage("Hurt", amt);
	}
}
