/*
 * Activate hides Party and L and shrinks this object to zero; while L stays off, Update waits
 * waittime, then shows both and sets scale (1,1,2).
 */
using UnityEngine;


public class greenskullfire : MonoBehaviour
{
	public GameObject Party;
	public GameObject L;
	private float time;
	public float waittime;

	private void Activate()
	{
		Party.active = false;
		L.active = false;
		transform.localScale = new Vector3(0f,0f,0f);
		time = 0f;
	}

	private void Update()
	{
		if(L.active == false)
		{
			time += Time.deltaTime;
			if(time > waittime)
			{
				Party.active = true;
				L.active = true;
				transform.localScale = new Vector3(1.0f,1.0f,2.0f);
			}
		}
	}
}
