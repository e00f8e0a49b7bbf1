/*
 * Pushes solid rigidbodies inside the trigger toward an upward speed of lift divided by mass. For
 * example, lift 2 and mass 1 while falling at 3 gives a change of 5, clamped to plus or minus
 * maxVelocityChange.
 */
using UnityEngine;

public class GlowLift : MonoBehaviour {

	
	public float lift = 2f;
	public float maxVelocityChange=10;
	
	float t;
	
	void Start(){
	}
	
	void Update () {
		t+= Time.deltaTime;
		
	}

	void OnTriggerStay(Collider c) {
		if (c.rigidbody != null && !c.isTrigger) {
			Vector3 vel = c.rigidbody.velocity;
			Vector3 deltaVelocity = new Vector3(0.0f, (lift / c.rigidbody.mass) - vel.y, 0.0f);
			deltaVelocity.y = Mathf.Clamp(deltaVelocity.y, -maxVelocityChange, maxVelocityChange);

			c.rigidbody.AddForce(deltaVelocity, ForceMode.VelocityChange);
		}
	}
}
