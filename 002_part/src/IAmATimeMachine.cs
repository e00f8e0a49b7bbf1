/*
 * A GoodGuy with a TimeTravel value and nothing to drop is destroyed on entry, and the parent then
 * fades out over 3 seconds and is destroyed at 3.6.
 */
using UnityEngine;

public class IAmATimeMachine : MonoBehaviour {
	
	private float t;
	Color co;
	bool woosh;
	
	// Use this for initialization
	void Start () {
		co = transform.parent.renderer.material.color;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(woosh){
		t += Time.deltaTime;
		
		// This gives alpha 1 at t = 0, 0.5 at 1.5 seconds, and 0 from 3 seconds on.
		float a = Mathf.InverseLerp(3,0,t);
		
		
		co.a = a;
		
		
		transform.parent.renderer.material.color = co;
			if(t > 3.6f){
				Destroy(transform.parent.gameObject);
			}
		}
	}
	
	
	void OnTriggerEnter(Collider c){
		if(c.CompareTag("GoodGuy")){
			BadGuyMovement one = c.GetComponent<BadGuyMovement>();
			if(one != null){
			if(one.TimeTravel != null){
				if(one.ThingIDrop == null){
					woosh = true;
					audio.Play();
					Destroy(c.gameObject);
				}
			}
			}
		}
	}
}
