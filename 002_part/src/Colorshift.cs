using UnityEngine;

public class Colorshift : MonoBehaviour {
	
	public float timeout;
	public Light l;
	private float t;
	
	// Use this for initialization
	void Start () {
	
	}
	public Color c1;
	public Color c2;
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime;
		
		// a goes from 0 to 1 over timeout seconds, and the colour alpha also drives light
		// intensity, e.g. c2 alpha 0 fades the light out.
		float a = Mathf.InverseLerp(0, timeout, t);
		Color c = Color.Lerp(c1, c2, a);
		
		l.color = c;
		renderer.material.color = c;
		
		l.intensity = c.a;
		
		if(t > timeout){
			Destroy(gameObject);
		}
	}
}
