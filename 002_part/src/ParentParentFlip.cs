/*
 * Picks s or r by whether the grandparent's yaw is exactly 0, and leaves the position unchanged
 * when there is no grandparent.
 */
using UnityEngine;

public class ParentParentFlip : MonoBehaviour {
	public Vector3 s;
	
	public Vector3 r;
	
	public bool pull=true;
	void Start()
	{
		if(pull) 
		{
			s = transform.localPosition;
			
			s.Set(s.x, s.y, -Mathf.Abs(s.z));
			
			r.Set(s.x,s.y,Mathf.Abs(s.z));
		}
	}
	
	void Update () {
		
		if(transform.parent.parent != null) 
		{
			
			if(transform.parent.parent.rotation.eulerAngles.y == 0) 
			{
				transform.localPosition = s;
			}
			else
			{
				transform.localPosition = r;
			}
		}
	}
}
