/*
 * Moves a projectile along world x, either by a velocity change of speed each FixedUpdate or, with
 * nophysics, by shifting its position by speed each Update. A yaw of exactly zero heads toward
 * negative x, and any other yaw heads toward positive x.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
public bool nophysics;
	public float speed = 2.0f;
	// Use this for initialization
	void Start () {
	}
		
	void FixedUpdate(){
		if(!nophysics){
			if(transform.rotation.eulerAngles.y == 0){
				rigidbody.AddForce(new Vector3(-speed,0,0),ForceMode.VelocityChange);
			}else{
				rigidbody.AddForce(new Vector3(speed,0,0),ForceMode.VelocityChange);
			}
		}
	}
	void Update () {
		if(nophysics){
			if(transform.rotation.eulerAngles.y == 0){
				transform.position = new Vector3(-speed,0,0) + transform.position;
			}else{
				transform.position = new Vector3(speed,0,0) + transform.position;
			}
		}
	}
	
}
