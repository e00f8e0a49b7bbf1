/*
 * Each frame pins this object to a screen point offset from a corner or the centre.
 */
using UnityEngine;

public class CornerGUI : MonoBehaviour {
	public Vector3 Offset;
	public bool right;
	public bool top;
	public bool center;

	void Start () {
	}
	
	void Update () {
		Vector3 v = Offset;
		if(right)
		{
			v.x = Screen.width-Offset.x;
		}
		if(top)
		{
			v.y = Screen.height-Offset.y;
		}
		// Center overrides both right and top.
		if(center)
		{
			v.x = Screen.width*0.5f;
			v.y = (Screen.height*0.5f)-Offset.y;
		}
		
		transform.position = Camera.main.ScreenToWorldPoint(v);
	}
}
