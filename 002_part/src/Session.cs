/*
 * Keeps this game object alive across scene loads.
 */
using UnityEngine;

public class Session : MonoBehaviour {
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
}
