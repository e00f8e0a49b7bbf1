// Replacement for the iTween animation plug-in: ShakePosition only, done by a small component that shakes its object and then removes itself.
using System.Collections;
using UnityEngine;

public static class iTween {
	/// Reads "time", "amount" (Vector3) or "x"/"y"/"z", and "islocal".
	public static void ShakePosition(GameObject target, Hashtable args) {
		Vector3 amount = args.ContainsKey("amount") ? (Vector3)args["amount"]
			: new Vector3(Num(args, "x"), Num(args, "y"), Num(args, "z"));
		float time = args.ContainsKey("time") ? Num(args, "time") : 1f;
		bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
		Start(target, amount, time, local);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time) {
		Start(target, amount, time, false);
	}

	static float Num(Hashtable args, string key) {
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : 0f;
	}

	static void Start(GameObject target, Vector3 amount, float time, bool local) {
		iTweenShake s = target.AddComponent<iTweenShake>();
		s.amount = amount;
		s.time = time;
		s.islocal = local;
	}
}

/// Each frame moves its object by a new random offset of up to amount (undoing the last one), then puts it back after time.
public class iTweenShake : MonoBehaviour {
	public Vector3 amount;
	public float time;
	public bool islocal;
	float elapsed;
	Vector3 offset;

	void Update() {
		Vector3 pos = (islocal ? transform.localPosition : transform.position) - offset;
		elapsed += Time.deltaTime;
		if (elapsed >= time) {
			offset = Vector3.zero;
			Destroy(this);
		} else {
			offset = new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
		}
		if (islocal) transform.localPosition = pos + offset;
		else transform.position = pos + offset;
	}
}
