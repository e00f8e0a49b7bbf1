using UnityEngine;

public class RBPush : MonoBehaviour {
	public float pushPower;
	
	public RBPush() => pushPower=2; 
	public void OnControllerColliderHit(ControllerColliderHit hit) {
		Rigidbody body = hit.collider.attachedRigidbody; // get the objects rigid body
		if(body==null || body.isKinematic) { // If the object doesnt have a rigidbody, or is kinematic, dont do anything.
			return; // Return
		} // End If
		
		// A downward move steeper than 0.3 means the character is on top of the body, so it is not
		// pushed.
		if(hit.moveDirection.y < -0.3F) { // If the object is below the character
			return; // Return
		} // End If
		
		// Vertical part dropped so pushes stay horizontal.
		Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z); // Generate push direction from move direction 
		body.AddForceAtPosition(pushDir * this.pushPower, hit.point, ForceMode.Impulse); // Apply the push
	} // End OnControllerColliderHit
}
