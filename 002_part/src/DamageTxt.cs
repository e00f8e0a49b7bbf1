using UnityEngine;

/// <summary>
/// The number of a hit, red when a player was hurt (us) and green for a good creature; it goes
/// away after a second.
/// </summary>
public class DamageTxt : MonoBehaviour {

	void Start () {
		Destroy(gameObject, 1);
	}

	void Set(int amount){
		GetComponent<TextMesh>().text = amount.ToString();
	}

	void us(){
		renderer.material.color = Color.red;
	}

	void good(){
		renderer.material.color = Color.green;
	}
}
