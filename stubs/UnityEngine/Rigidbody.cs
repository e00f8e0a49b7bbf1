// Stand-in for the engine (Unity 4 API), not the engine: a body's velocity and pushes; Physics.Step makes it fall and move.
namespace UnityEngine {
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 centerOfMass;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			if (isKinematic) return;
			switch (mode) {
				case ForceMode.Force: velocity = velocity + force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity = velocity + force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity = velocity + force / mass; break;
				case ForceMode.VelocityChange: velocity = velocity + force; break;
			}
		}

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }

		// No torque: the push changes the velocity only.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }
	}
}
