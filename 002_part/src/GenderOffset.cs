/*
 * Each frame snaps the local position to the boy or girl offset, with z set to +z at a parent yaw
 * of zero and to -z otherwise. Start takes boy from the parent's PlayerMovement2 if the parent has
 * one.
 */
using UnityEngine;

public class GenderOffset : MonoBehaviour {

	public Vector3 g;
	public Vector3 b;
	public bool boy;
	public float z = 0.01f;
	// Use this for initialization
	void Start () {
		PlayerMovement2 p = transform.parent.GetComponent<PlayerMovement2>();
		if(p != null){
			boy = p.boy;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 zz;
		if(boy){
			zz = b;
		}else{
			zz = g;
		}
		if(transform.parent != null){
			if(transform.parent.rotation.eulerAngles.y == 0 ){
				zz.z = z;
			}else{
				zz.z = -z;
			}
		}
		transform.localPosition = zz;
	}
}
