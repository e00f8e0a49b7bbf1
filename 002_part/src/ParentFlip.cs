/*
 * Places this object at one of two local positions, depending on whether its parent's yaw is
 * exactly 0. With pull, a start position of 1, 2, 3 gives s 1, 2, -3 and r 1, 2, 3; invert swaps
 * those signs.
 */
using UnityEngine;

public class ParentFlip : MonoBehaviour {
	
	public Vector3 s;
	
	public Vector3 r;
	
	public bool pull=true;
	
	public bool invert=false;
	
	public bool oneEighty=false;
	
	public  float flickeramt = 0f;
	
	public bool flicker=false;
	
	void Start()
	{
		if(pull) 
		{
			s = transform.localPosition;
			
			s.Set(s.x, s.y, -Mathf.Abs(s.z));
			
			r.Set(s.x,s.y,Mathf.Abs(s.z));
		}
		
		if(invert) 
			{
			s.z = -s.z;
			r.z = -r.z;
			}
		
		if(oneEighty) 
		{
			Quaternion newRotation = Quaternion.Euler(0, 180, 0);
			
			transform.localRotation = newRotation;
		}
	}
	
	void Update ()
	{
		Vector3 n;
		
		
		if(transform.parent != null) 
		{
			if(transform.parent.rotation.eulerAngles.y == 0) 
			{
				n = s;
			}
			else
			{
				n = r;
			}
		}
		else
		{
			n = s;
		}
		
		if(flicker) 
		n.x+=Random.Range(-flickeramt,flickeramt);
		
		transform.localPosition = n;
	}
}
