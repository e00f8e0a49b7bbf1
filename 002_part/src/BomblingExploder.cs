/*
 * Any hit lights the fuse effect, and tim seconds later the object spawns an explosion and removes
 * itself.
 */
using UnityEngine;

public class BomblingExploder : MonoBehaviour {

	public GameObject fiz;
	public GameObject explosion;
	public float tim;
	private float t;
	private bool lit;

	void Start () {
		
	}
	
	void Update () {
		if(lit){
			t += Time.deltaTime;
			if(t > tim){
			Instantiate(explosion, transform.position, transform.rotation);
			Destroy(gameObject);	
			}
		}
	}

	/// <summary>
	/// The amount is ignored, and later hits neither restart nor shorten the running timer.
	/// </summary>
	void Hit(int amount){
		lit = true;
		fiz.SetActive(true);
	}
}
