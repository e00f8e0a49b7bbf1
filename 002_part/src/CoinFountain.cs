/*
 * Emits a coin with a random impulse every CPS seconds, playing a sound for each, then destroys
 * itself.
 */
using UnityEngine;

public class CoinFountain : MonoBehaviour {
	public int CoinCount = 10;
	public float CPS = 0.3f;
	public GameObject coin;
	
	private int count;
	
	private float timer;
	
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timer+=Time.deltaTime;
		if(timer>CPS)
		{
			timer = 0;
			GameObject g = Instantiate(coin,transform.position,transform.rotation) as GameObject;
			g.rigidbody.AddForce(Random.Range(-5,5),Random.Range(4,6),Random.Range(-5,5),ForceMode.Impulse);
			audio.Play();
			count++;
			// Count passes CoinCount on coin CoinCount+1; e.g. the default of 10 stops after 11
			// coins.
			if(count>CoinCount)
			{
				Destroy(this.gameObject);
			}
		}
	}
}
