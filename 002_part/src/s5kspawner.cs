/*
 * Spawns MM every tim seconds at a random offset up to randscale on each axis, and destroys itself
 * on the fifth spawn, when amt reaches 5.
 */
using UnityEngine;

public class s5kspawner : MonoBehaviour
{
	public GameObject MM;
	public float randscale;
	public float tim;
	private float t;
	private int amt;

	private void Start()
	{
	
	}

	private void Update()
	{
		t += Time.deltaTime;
		if(t > tim)
		{
			t = 0;
			Vector3 newpos = transform.position;
			newpos += new Vector3(Random.Range(-randscale,randscale),Random.Range(-randscale,randscale),Random.Range(-randscale,randscale));
			Instantiate(MM,newpos,transform.rotation);
			++amt;
			if(amt > 4)
			{
				Destroy(gameObject);
			}
		}
	}
}
