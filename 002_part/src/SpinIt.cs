using UnityEngine;

public class SpinIt : MonoBehaviour {
	public float speed;
	private float r = 0;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	   r += speed*Time.deltaTime;
	   // Wraps back to 0 past 360 so r stays small. speed is in degrees per second about local Y.
	   if(r>360f) r = 0f;
       Quaternion rr = Quaternion.Euler(0f,r, 0f); //so it spins
       transform.localRotation = rr;
	}
}
