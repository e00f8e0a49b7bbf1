/*
 * While cold, counts up to lavatime seconds and then clears cold; setlavatime changes that period.
 */
using UnityEngine;

public class lavatick : MonoBehaviour {
	public bool cold = false;
	public float t = 0;
	public float lavatime = 1;
	
	void Start () {
		t = lavatime;
	}
	
	// Update is called once per frame
	void Update () {
		if(cold)
		{
			t+=Time.deltaTime;
			if(t > lavatime)
			{
				t = 0;
				cold = false;
			}
		}
	}
	
	void setlavatime(float lt)
	{
		lavatime = lt;
	}
}
