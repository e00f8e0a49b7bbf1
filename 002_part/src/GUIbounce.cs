using UnityEngine;

/// <summary>
/// Bobs the object vertically around its start height.
/// </summary>
public class GUIbounce : MonoBehaviour {

	// Use this for initialization

	Vector3 p;
	float s;
	float b;
	void Start () {
		p = transform.position;
		s = p.y;
	}
	
	// Update is called once per frame
	void Update () {
		b+= (Time.deltaTime * 10);
		// Cos advances 10 radians per second, so a 0.1 amplitude bob repeats about every 0.63
		// seconds.
		p.y = s-((Mathf.Cos(b)))*0.1f;
		transform.position = p;
	}
}
