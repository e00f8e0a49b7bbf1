using UnityEngine;

public class Burnin : MonoBehaviour {
	public bool onfire = false;
	public float t = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(onfire)
		{
			t+=Time.deltaTime;
			// Burning lasts 8 seconds from the last Okay.
			if(t>8)
			{
				onfire = false;
			}
		}
	}
	
	void Okay(){
		onfire = true;
		t = 0;
	}
}
