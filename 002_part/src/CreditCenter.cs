using UnityEngine;

public class CreditCenter : MonoBehaviour {
	public Vector3 Offset;
	public bool right;
	public bool top;
	public bool fadein;
	public bool fadeout;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 v = Offset;
		// Always horizontally centred; the right flag is not read.
		v.x = Screen.width*0.5f;
		if(top)
		{
			v.y = Screen.height-Offset.y;
		}
		
		transform.position = Camera.main.ScreenToWorldPoint(v);
	}
}
